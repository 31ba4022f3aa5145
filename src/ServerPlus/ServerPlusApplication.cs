/*
 * Creates the app's SQLite database with default exam settings and one review row when the
 * application process starts and the file is absent.
 */
using System;
using System.IO;
using Android.App;
using Android.Runtime;
using Mono.Data.Sqlite;

namespace ServerPlus
{
    [Application]
    public class ServerPlusApplication : Application
    {
        /// <summary>
        /// The file's existence is the only check that setup has already run.
        /// </summary>
        private string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "serverplusExsim.sqlite");

        public ServerPlusApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Defaults are written only when the file is missing, so deleting it restores them on
            // the next start.
            if (File.Exists(dbPath))
                return;
            using (var connection = new SqliteConnection("Data Source=" + dbPath))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Columns carry no declared types; MaxTime 5400000 is milliseconds, which the
                    // tests read back as 90 minutes.
                    command.CommandText = "CREATE TABLE AdminConfig (NofQuesPerExam, TotalNofQues, MaxTime);" +
                        "INSERT INTO AdminConfig VALUES (70, 425, 5400000);" +
                        "CREATE TABLE Reviews (SrNo, NeverAsk, RemindAgain);" +
                        "INSERT INTO Reviews VALUES (1, 0, '')";
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
