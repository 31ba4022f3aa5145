/*
 * Drives the exam configuration and review dialog screens through the stub device, and checks both
 * what they show and what they write to the SQLite database. Each test starts with no application,
 * no screen, no database file and an empty captured console, so the application's first-start
 * setup runs again on the first launch. Launches always pass cid 3, which lets the last test check
 * that the value is handed on to ModeActivity.
 */
using System;
using System.IO;
using Android.Content;
using Android.OS;
using Android.Widget;
using ServerPlus;
using Xunit;
using static Android.Device;
using static ServerPlus.ExamConfiguration;
using static ServerPlus.Resource;

public class ScreenTests
{
    readonly StringWriter console = new StringWriter();

    public ScreenTests()
    {
        // Forgetting the application makes the next Start construct it and run OnCreate, which
        // recreates the deleted database with its defaults.
        Process.KillProcess(Process.MyPid());
        // Static connections left open by an earlier test are closed before their database file is
        // deleted.
        alertdialogActivity.connection?.Close();
        ExamConfiguration.connection?.Close();
        File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "serverplusExsim.sqlite"));
        // Output of Toast, StartActivity and Start is captured here, so assertions check only its
        // tail with EndsWith.
        Console.SetOut(console);
    }

    static void Launch<T>() => Start(new Intent(null, typeof(T)).PutExtra("cid", 3));

    static TextView View(int id) => Screen.FindViewById<TextView>(id);

    static void Click(int id) => View(id).PerformClick();

    static void Set(string questions, string minutes)
    {
        View(Id.editpinpass).Text = questions;
        View(Id.TimeEin).Text = minutes;
        Click(Id.cmd);
    }

    static object Review(string column)
    {
        using (var command = alertdialogActivity.connection.CreateCommand())
        {
            command.CommandText = "SELECT " + column + " FROM Reviews";
            return command.ExecuteScalar();
        }
    }

    [Fact]
    public void RateNowOpensTheStorePageInTheBrowserAndEndsTheApp()
    {
        Launch<alertdialogActivity>();
        Click(Id.Button2);
        Assert.EndsWith("view http://play.google.com/store/apps/details?id=com.serverplus.exsim\n", console.ToString());
        Assert.Null(Screen);
    }

    [Fact]
    public void LaterAndNeverAskStoreTheAnswerAndEndTheAppAsBackDoes()
    {
        Launch<alertdialogActivity>();
        // The expected time is taken both before and after the click, so a minute that changes
        // during the click still matches.
        var later = DateTime.Now.AddHours(2).ToShortTimeString();
        Click(Id.Button3);
        Assert.Contains(Review("RemindAgain"), new[] { later, DateTime.Now.AddHours(2).ToShortTimeString() });
        Assert.Null(Screen);
        Launch<alertdialogActivity>();
        Click(Id.Button4);
        Assert.Equal(1L, Review("NeverAsk"));
        Assert.Null(Screen);
        Launch<alertdialogActivity>();
        Screen.OnBackPressed();
        Assert.Null(Screen);
    }

    [Fact]
    public void ExamConfigurationShowsTheStoredValuesAndSetSavesNewOnes()
    {
        Launch<ExamConfiguration>();
        // The stored default of 5400000 ms appears as 90 minutes.
        Assert.Equal(("70", "90"), (View(Id.editpinpass).Text, View(Id.TimeEin).Text));
        Set("100", "120");
        // 120 minutes are stored as 120 × 60000 = 7200000.
        Assert.Equal((100, 7200000), (GetNumOfQPExam(), GetExamTime()));
        Assert.EndsWith("toast: Configuration updated\n", console.ToString());
    }

    [Fact]
    public void SetRefusesValuesOutOfRangeAndSavesNothing()
    {
        Launch<ExamConfiguration>();
        foreach (var (questions, minutes, message) in new[] {
            ("70", "29", "(5 hours)"), ("39", "90", "less than 40"), ("70", "301", "(5 hours)"), ("426", "90", "more than 425") })
        {
            Set(questions, minutes);
            Assert.EndsWith(message + "\n", console.ToString());
        }
        // After every refusal, the defaults of 70 questions and 5400000 are still stored.
        Assert.Equal((70, 5400000), (GetNumOfQPExam(), GetExamTime()));
    }

    [Fact]
    public void DefaultPuts70And90InTheFieldsAndSavesNothing()
    {
        Launch<ExamConfiguration>();
        Set("100", "120");
        Click(Id.Button1);
        Assert.Equal(("70", "90"), (View(Id.editpinpass).Text, View(Id.TimeEin).Text));
        Assert.Equal(100, GetNumOfQPExam());
    }

    [Fact]
    public void CloseAndBackStartModeActivityWithTheSameCid()
    {
        foreach (var press in new Action[] { () => Click(Id.Button2), () => Screen.OnBackPressed() })
        {
            Launch<ExamConfiguration>();
            press();
            Assert.IsType<ModeActivity>(Screen);
            Assert.Equal(3, Screen.Intent.GetIntExtra("cid", -1));
        }
    }
}
