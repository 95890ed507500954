/*
 * Keeps the best score as display text in a static field and saves it as a one-line file in
 * isolated storage. ReadHighScore decides whether storage is usable. If opening or reading the
 * file throws, it turns storage off and falls back to the in-memory copy, and WriteOutHighScore
 * then updates that copy instead of the file. The score stays text such as "10,000" throughout and
 * is never parsed as a number.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Security.Cryptography;

namespace CaliforniaRoll
{
    public class HighScore
    {
        /// <summary>
        /// Used when the file is new or empty, and as the first in-memory value.
        /// </summary>
        private const string DefaultValue = "10,000";
        private static string scoreInMemory = DefaultValue;
        private static bool IsIsolatedStorageEnabled = false;
        public static readonly string _fileName = "yukkuri02_highscore.txt";
        public static string _highestScore;

        public static void WriteOutHighScore()
        {
            if (IsIsolatedStorageEnabled)
            {
                using (IsolatedStorageFile isolatedFile = IsolatedStorageFile.GetUserStoreForApplication())
                {

                    // Create truncates any earlier file, so the file holds only the latest score
                    // line.
                    using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(_fileName, FileMode.Create, isolatedFile))
                    {

                        using (StreamWriter writer = new StreamWriter(fileStream))
                        {

                            writer.WriteLine(_highestScore);
                        }
                    }
                }
            }
            else
            {
                // Without storage the score lasts only for this run.
                scoreInMemory = _highestScore;
            }
        }

        /// <summary>
        /// Loads the saved score, falling back to "10,000" when the file is empty, or to the score
        /// kept in memory when storage throws; must run before WriteOutHighScore can reach storage.
        /// </summary>
        public static string ReadHighScore()
        {
            try
            {
                // Set before the attempt so that a successful read leaves storage on; the catch
                // turns it back off.
                IsIsolatedStorageEnabled = true;

                using (IsolatedStorageFile isolatedFile = IsolatedStorageFile.GetUserStoreForApplication())
                {

                    // OpenOrCreate gives a first run an empty file, and that file's null first
                    // line selects the default.
                    using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(_fileName, FileMode.OpenOrCreate, isolatedFile))
                    {

                        using (StreamReader reader = new StreamReader(fileStream))
                        {
                            String line = reader.ReadLine();
                            if (line != null)
                            {
                                _highestScore = line;
                            }
                            else
                            {
                                _highestScore = DefaultValue;
                            }
                        }
                    }
                }
            }
            catch
            {
                // falls back to the score kept in memory
                IsIsolatedStorageEnabled = false;
                _highestScore = scoreInMemory;
            }
            return _highestScore;
        }
    }
}
