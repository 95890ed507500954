/*
 * Client for a server-side ranking script, called by POST through one WebClient and resolved
 * against the application's source address. PostScore sends a name and score in register mode,
 * while GetScore asks only for the table. Both replies reach the same completion handler. It
 * parses the XML and raises either RankingReceive with a ranked list or RankingError with a
 * message. Because both calls share one WebClient, only one request can be in flight at a time.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace GameHelper
{
    public class RankingErrorEventArgs : EventArgs
    {
        public String Error;
    }

    public class RankingReceiveEventArgs : EventArgs
    {
        public List<RankingData> data;
    }


    public class RankingData
    {
        private int rank;
        public int Rank
        {
            get { return rank; }
            set { rank = value; }
        }
        private String score;
        public String Score
        {
            get { return score; }
            set { score = value; }
        }

        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Plain fields unlike the three properties above, so a grid that builds columns from
        /// properties shows only Rank, Score and Name.
        /// </summary>
        public string date;
        public string host;
    }

    

    public class Result
    {
        public string resultcode;
    }

    public class Ranking
    {
#region メソッド
        public void PostScore(string name, string score)
        {
            // Both values are URL-escaped and null becomes empty, so characters such as & or = in
            // a name cannot split the form body.
            String arg = String.Format("name={0}&score={1}&mode=regist&hoge=YOUR_RANKING_KEY", Uri.EscapeDataString(name ?? ""), Uri.EscapeDataString(score ?? ""));

            // The relative cginame resolves against the BaseAddress set in the constructor.
            client.UploadStringAsync(new Uri(cginame, UriKind.Relative), "POST", arg);
        }

        public void GetScore()
        {
            String arg = String.Format("hoge=YOUR_RANKING_KEY");

            client.UploadStringAsync(new Uri(cginame, UriKind.Relative), "POST", arg);
        }

        public void Cancel()
        {
            // The completion handler still runs and reports this as a "canceled" error.
            client.CancelAsync();
        }
#endregion
#region フィールド
        private bool IsPosting;

        /// <summary>
        /// Read each time a request is built, so changing CgiName affects later requests.
        /// </summary>
        private String cginame = "ranking.cgi";
        public String CgiName { get { return cginame; } set { cginame = value; } }

        private WebClient client = new WebClient();

        public delegate void RankingErrorHandler(object sender, RankingErrorEventArgs e);
        public RankingErrorHandler RankingError;

        public delegate void RankingReceiveHandler(object sender, RankingReceiveEventArgs e);
        public RankingReceiveHandler RankingReceive;
#endregion
#region コンストラクタ イベントハンドラ
        public Ranking()
        {
            client.UploadStringCompleted += new UploadStringCompletedEventHandler(client_UploadStringCompleted);
            // The application package's absolute URI, so for example ".../ClientBin/App.xap" makes
            // "ranking.cgi" resolve to ".../ClientBin/ranking.cgi".
            client.BaseAddress = Application.Current.Host.Source.AbsoluteUri;
        }

        private void client_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            IsPosting = false;

            // Cancelled and failed requests are reported before parsing, so e.Result is never read
            // for them.
            if (e.Cancelled)
            {
                OnError("canceled");
                return;
            }

            if (e.Error != null)
            {
                OnError(e.Error.ToString());
                return;
            }

            try
            {
                XDocument doc = XDocument.Parse(e.Result);

                var results = from ranking_response in doc.Descendants("result")
                              select new Result
                              {
                                  resultcode = ranking_response.Value
                              };
                List<Result> resultList = results.ToList<Result>();

                // The counter advances as ToList enumerates the query, so ranking elements get 1,
                // 2, 3 in document order.
                int temprank = 1;
                // Success needs exactly one result element reading OK, and its ranking elements
                // then become the list, which may be empty.
                if (resultList.Count==1 && resultList[0].resultcode=="OK")
                {

                    // Each score is parsed as an unsigned integer and regrouped with invariant
                    // commas, so 12345 becomes "12,345"; a missing or non-numeric score throws
                    // into the catch.
                    var rankings = from ranking_entry in doc.Descendants("ranking")
                                   select new RankingData
                                   {
                                       Rank = temprank++,
                                       date = (string)ranking_entry.Attribute("date"),
                                       Name = (string)ranking_entry.Attribute("name"),
                                       Score = uint.Parse((string)ranking_entry.Attribute("score")).ToString("N0", CultureInfo.InvariantCulture),
                                       host = (string)ranking_entry.Attribute("host")
                                   };

                    List<RankingData> rankingList = rankings.ToList<RankingData>();

                    OnReceive(rankingList);
                }
                else
                {
                    // Reached with a single non-OK code, which becomes the error text, or with
                    // several result elements, where an OK first code yields an empty list.
                    if (resultList[0].resultcode!="OK")
                    {
                        OnError(resultList[0].resultcode);
                    }
                    else
                    {
                        OnReceive(new List<RankingData>());
                    }
                }
            }
            catch (Exception ex)
            {
                // Malformed XML and bad attribute values end here, reported as the full exception
                // text.
                OnError(ex.ToString());
            }
        }
#endregion
#region イベント

        // エラー発生
        protected void OnError(String error)
        {
            // With no subscriber the error is not passed anywhere.
            if (RankingError != null)
            {
                RankingError(this, new RankingErrorEventArgs { Error = error });
            }
        }

        // 受信完了
        protected void OnReceive(List<RankingData> rankingData)
        {
            if (RankingReceive != null)
            {
                RankingReceive(this, new RankingReceiveEventArgs { data = rankingData });
            }
        }
#endregion
    }
}
