/*
 * Loads stage layouts from Def/StageData.xml on first access. Each stage element becomes a
 * StageData whose data list holds one Data per yu child, with its YukkuriType and its x, y
 * position. The whole list is cached in a static field, and the Stagedatas getter builds it
 * lazily.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace CaliforniaRoll.Def
{
    public class Data
    {
        public YukkuriType type;
        public double x, y;
    }
    public class StageData
    {
        public static List<StageData> stagedatas;
        public List<Data> data;

        static void init()
        {
            using (XmlReader r = XmlReader.Create("Def/StageData.xml"))
            {
                XElement xelm = XElement.Load(r);
                var stages = from el in xelm.Elements("stage")
                             select new StageData
                             {
                                 data = (from datas in el.Elements("yu")
                                         select new Data
                                         {
                                             // Type names match case-insensitively. An unknown or
                                             // missing type makes Enum.Parse throw, and a missing
                                             // x or y makes the double cast throw.
                                             type = (YukkuriType)Enum.Parse(typeof(YukkuriType), (string)datas.Attribute("type"), true),
                                             x = (double)datas.Attribute("x"),
                                             y = (double)datas.Attribute("y")
                                         }).ToList()
                             };
                stagedatas = stages.ToList();

            }
        }


        public static List<StageData> Stagedatas
        {
            get
            {
                // Only a null cache triggers loading, so the file is read once. If init throws,
                // the field stays null and the next access tries again.
                if (stagedatas == null)
                {
                    init();
                }
                return stagedatas;
            }
        }
    }

}
