/*
 * Lets the user view and change the exam settings kept in the AdminConfig table: how many
 * questions an exam has and how long it lasts. OnCreate opens the SQLite connection into a static
 * field, and the static query helpers then read the current values. The stored time is in
 * milliseconds and is shown in whole minutes. Set checks the typed values and writes them back,
 * Default only refills the fields, and Close or Back closes the connection and returns to
 * ModeActivity with the same cid.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using Android.Content.Res;

namespace ServerPlus
{
    /// <summary>
    /// The activity handles orientation and screen-size changes itself, so it is not recreated on
    /// rotation and OnCreate does not reopen the connection.
    /// </summary>
    [Activity(Label = "ExamConfiguration", MainLauncher = false, Icon = "@drawable/se", Theme = "@android:style/Theme.Light", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class ExamConfiguration : Activity
	{
		private string dbPath = Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal), "serverplusExsim.sqlite");
		public static SqliteConnection connection;

		private TextView NumQ, TimeExam;
		public int pix;
		private Button cmdSet,cmdDefault,cmdclose;
		private int minutesT,cid;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.examconfiguration);

            connection = new SqliteConnection("Data Source=" + dbPath);
            connection.Open();
            // This integer resource is used as the sp text size for both input fields.
            pix = Resources.GetInteger(Resource.Integer.physicpix);
		    // The value is -1 when the starting intent carried no cid, and it is passed back
		    // unchanged to ModeActivity.
		    cid = Intent.GetIntExtra("cid", -1);
            NumQ = FindViewById<TextView>(Resource.Id.editpinpass);
			TimeExam = FindViewById<TextView> (Resource.Id.TimeEin);
			cmdSet = FindViewById<Button> (Resource.Id.cmd);
			cmdDefault = FindViewById<Button> (Resource.Id.Button1);
			cmdclose = FindViewById<Button> (Resource.Id.Button2);

			NumQ.SetTextSize (ComplexUnitType.Sp, pix);
			TimeExam.SetTextSize (ComplexUnitType.Sp, pix);
			NumQ.Text = GetNumOfQPExam ().ToString ();
			int Timems=GetExamTime ();
			// Integer division truncates, so 5,400,000 ms gives 90 and 5,430,000 ms also gives 90.
			minutesT = Timems / 60000;
			TimeExam.Text = minutesT.ToString();

            cmdSet.Click += cmdSet_Click;
            cmdDefault.Click+=cmdDefault_Click;
            cmdclose.Click += cmdclose_Click;


        }

        public override void OnBackPressed()
        {
            // The connection is closed before leaving, so the static helpers cannot run until
            // another OnCreate reopens it.
            connection.Close();
            Intent modeIntent = new Intent(this, typeof(ModeActivity));
            modeIntent.PutExtra("cid", cid);
            StartActivity(modeIntent);
            Finish();
        }

        void cmdclose_Click(object sender, EventArgs e)
        {
            // This does the same as Back: it closes the connection, reopens ModeActivity with the
            // same cid and finishes.
            connection.Close();
            Intent modeIntent = new Intent(this, typeof(ModeActivity));
            modeIntent.PutExtra("cid", cid);
            StartActivity(modeIntent);
            Finish();


        }

        void cmdSet_Click(object sender, EventArgs e)
        {
            int q;
            // A failed parse leaves q at 0, which the under-40 check rejects; in the same way,
            // unreadable time text becomes 0 minutes and fails the range check.
            int.TryParse(NumQ.Text, out q);
            // The upper limit is read from TotalNofQues on every tap rather than being a fixed
            // number.
            int lim = GetTotalQues();
            int.TryParse(TimeExam.Text, out minutesT);
            // Minutes are turned back into milliseconds, so 90 gives 5,400,000, the unit that
            // GetExamTime reads.
            int maxTime = minutesT * 60000;

            if (q < 40)
            {
                Toast.MakeText(this, "Number of questions cannot be less than 40", ToastLength.Long).Show();
                return;
            }
            if (q > lim)
            {
                Toast.MakeText(this, "Number of questions cannot be more than 425", ToastLength.Long).Show();
                return;
            }
            if (minutesT < 30 || minutesT > 300)
            {
                Toast.MakeText(this, "Exam duration cannot be less than 30 minutes or more than 300 minutes (5 hours)", ToastLength.Long).Show();
                return;
            }

            UpdateAdminConfig(q,maxTime);
            Toast.MakeText(this, "Configuration updated", ToastLength.Long).Show();

        }

        void cmdDefault_Click(object sender, EventArgs e)
        {
            // Only the fields change here; nothing is saved until Set passes its checks.
            NumQ.Text = "70";
            minutesT = 90;
            TimeExam.Text = minutesT.ToString();
        }


        public static int GetNumOfQPExam()
        {
            //this gets the number of questions per exam
            int result = 0;
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT NofQuesPerExam FROM AdminConfig";
                // ExecuteScalar takes the first column of the first row; if there are no rows it
                // returns null, and Convert.ToInt32 turns that into 0.
                result = Convert.ToInt32(command.ExecuteScalar());

            }
            return result;
        }

        public static int GetTotalQues()
        {
            int result = 0;
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT TotalNofQues FROM AdminConfig";
                // This feeds the upper limit for the question count that Set checks.
                result = Convert.ToInt32(command.ExecuteScalar());

            }
            return result;
        }

        public static int GetExamTime()
        {
            int result = 0;
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT MaxTime FROM AdminConfig";
                // The value is in milliseconds, which OnCreate divides by 60000 to show minutes.
                result = Convert.ToInt32(command.ExecuteScalar());

            }
            return result;
        }

        public static void UpdateAdminConfig(int num,int tim)
        {
            using (var command = connection.CreateCommand())
            {
                // There is no WHERE clause, so every row of AdminConfig gets the new values.
                command.CommandText = "UPDATE AdminConfig SET NofQuesPerExam=@num,MaxTime=@tim";
                command.Parameters.Add(new SqliteParameter("@num", num));
                command.Parameters.Add(new SqliteParameter("@tim", tim));
                command.ExecuteNonQuery();

            }
        }

	}
}
