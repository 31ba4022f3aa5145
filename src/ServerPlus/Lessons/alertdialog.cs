/*
 * Shows a dialog-themed prompt that asks the user to rate the app and offers three choices, each
 * of which ends the whole process. OnCreate opens the SQLite connection and stores it in the
 * static field that NeverAskReview and RemindLater use, so those two methods only work after an
 * instance has been created. Rate now opens the store listing, Later writes a reminder time, and
 * Never writes a flag.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Mono.Data.Sqlite;




namespace ServerPlus
{
    [Activity(Label = "alertdialogActivity", Theme = "@android:style/Theme.Dialog")]
    public class alertdialogActivity : Activity
    {
        private Button ratenow;
        private Button later;
        private Button neverask;

        /// <summary>
        /// This database file sits in the app's personal folder, and ExamConfiguration opens the
        /// same file.
        /// </summary>
        private string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "serverplusExsim.sqlite");
        public static SqliteConnection connection;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.alertdialogactivity);
            connection = new SqliteConnection("Data Source=" + dbPath);
            connection.Open();
            ratenow = FindViewById<Button>(Resource.Id.Button2);
            later = FindViewById<Button>(Resource.Id.Button3);
            neverask = FindViewById<Button>(Resource.Id.Button4);

            ratenow.Click += ratenow_Click;
            later.Click += later_Click;
            neverask.Click += neverask_Click;
        }

        private void ratenow_Click(object sender, EventArgs e)
        {

            string packageName = Application.PackageName;
            try
            {
                // The market: scheme is handled by an installed store app; if no activity can
                // handle it, the catch opens the web address of the same listing instead.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(
                    "market://details?id=" + packageName)));
            }
            catch (ActivityNotFoundException)
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(
                    "http://play.google.com/store/apps/details?id=" + packageName)));
            }
            Finish();
            // Killing the process after Finish ends the whole app, not just this dialog.
            Process.KillProcess(Process.MyPid());

        }

        public override void OnBackPressed()
        {

            // Back kills the process without writing anything, so the stored review state stays as
            // it was.
            Process.KillProcess(Process.MyPid());

        }

        private void later_Click(object sender, EventArgs e)
        {
            // Only the time of day is stored, in the current culture's short format and with no
            // date; for example, tapping at 14:30 stores 16:30.
            var datetime = DateTime.Now.AddHours(2);
            RemindLater(datetime.ToShortTimeString());
            Finish();
            Process.KillProcess(Process.MyPid());

        }

        private void neverask_Click(object sender, EventArgs e)
        {
            NeverAskReview();
            Finish();
            Process.KillProcess(Process.MyPid());
        }
        public static void NeverAskReview()
        {
            using (var command = connection.CreateCommand())
            {
                // Only the row with SrNo 1 changes, and NeverAsk is stored as the integer 1.
                command.CommandText = "UPDATE Reviews SET NeverAsk=@one WHERE SrNo=@i";
                command.Parameters.Add(new SqliteParameter("@one", 1));
                command.Parameters.Add(new SqliteParameter("@i", 1));
                command.ExecuteNonQuery();
            }
        }

        public static void RemindLater(string again)
        {
            using (var command = connection.CreateCommand())
            {
                // RemindAgain receives the text exactly as passed in, on the SrNo 1 row.
                command.CommandText = "UPDATE Reviews SET RemindAgain=@again WHERE SrNo=@i";
                command.Parameters.Add(new SqliteParameter("@again", again));
                command.Parameters.Add(new SqliteParameter("@i", 1));
                command.ExecuteNonQuery();


            }
        }
    }
}
