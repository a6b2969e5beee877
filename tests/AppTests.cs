/*
 * These tests run the whole app from Program.Main through PhoneTest.Launch, feeding it scripted
 * input lines (press, release, wait, tap, back, move x y z, slide, type, ok, cancel) and checking
 * what it printed. Each Launch starts a new process with its statics reset, but the settings store
 * is only emptied when the test class is built. A later Launch in the same test therefore sees
 * everything the earlier ones saved, such as the lock-screen answer, the trial count and the
 * settings. Screens splits the output into the start screen plus one screen per line the app
 * handles. A line that answers a message box, such as the first "ok", makes no screen of its own.
 */
using System.Linq;
using Burglar_Alarm;
using Microsoft.Xna.Framework.Audio;
using System.Windows;
using Xunit;

/// <summary>The app's jobs, run from its start with the input lines a user gives the phone.</summary>
public class AppTests : PhoneTest
{
    /// <summary>
    /// The lock-screen question comes in a message box before the first screen. It is asked on
    /// every launch until a launch answers "ok".
    /// </summary>
    const string Question = "在锁屏模式下运行 ?";
    const string Hold = "press imageActivate\nwait 1\nrelease imageActivate\n";
    /// <summary>
    /// This answers the question, arms the alarm and waits out the default countdown of 10 seconds,
    /// so the alarm is watching for moves.
    /// </summary>
    const string Watching = "ok\n" + Hold + "wait 10\n";
    const string Message = "您未被授权使用本手机";

    [Fact]
    public void Launch_AsksToRunUnderTheLockScreenUntilAccepted()
    {
        Assert.Contains(Question, Launch("cancel\n"));
        Assert.Contains(Question, Launch("ok\n"));
        var output = Launch("");
        Assert.DoesNotContain(Question, output);
        // The "ok" from the previous launch was saved, so this launch asks nothing and the trial
        // main page comes up with its buy button.
        Assert.Contains("Button buttonFullVersion: 购买完整版", LastScreen(output));
    }

    [Fact]
    public void Arm_HoldingThroughTheSweepShowsTheCountdownAndCountsATry()
    {
        Assert.DoesNotContain("此设备将在", Launch("ok\npress imageActivate\nrelease imageActivate\nwait 1\n"));
        var screen = LastScreen(Launch("press imageActivate\nwait 1\n"));
        Assert.Contains("如需进入“锁屏模式”请在倒计时完成前按下电源键", screen);
        Assert.Contains("TextBlock: 10", screen);
        Launch("");
        // NewProcess reset Vars.trialtries, so a 1 here can only come from the count saved by the
        // earlier arming and loaded at launch.
        Assert.Equal(1, Vars.trialtries);
    }

    [Fact]
    public void Countdown_TicksEachSecondThenWatches_BackDisarms()
    {
        // The screens are numbered 0 for start, 1 press, 2 wait, 3 release, 4 wait 1, 5 wait 8, 6
        // wait 1 and 7 move. The countdown goes 10 − 1 = 9, then 9 − 8 = 1, then runs out, and
        // detection begins.
        var screens = Screens(Launch("ok\n" + Hold + "wait 1\nwait 8\nwait 1\nmove 0.5 0 -1\n"));
        Assert.Contains("TextBlock: 9", screens[4]);
        Assert.Contains("TextBlock: 1", screens[5]);
        Assert.DoesNotContain("此设备将在", screens[6]);
        Assert.Contains(Message, screens[7]);
        var disarmed = Screens(Launch(Hold + "back\nwait 10\nmove 0.5 0 -1\n"));
        Assert.DoesNotContain(Message, disarmed.Last());
        // There are seven screens: start, the three lines of Hold, back, wait and move. The app
        // keeps running after back, but the move no longer triggers anything.
        Assert.Equal(7, disarmed.Length);
        // Back once detection runs disarms too: the sensor stops.
        Launch(Hold + "wait 10\nback\n");
        Assert.Empty(Deployment.Current.Dispatcher.Timers);
    }

    [Fact]
    public void Alarm_AMoveBeyondTheMarkSoundsTheLoopedAlarmAndShowsTheMessage()
    {
        // The first move changes X by only 0.05 and stays quiet. The second changes it by 0.5 and
        // sets off the alarm.
        var screens = Screens(Launch(Watching + "move 0.05 0 -1\nmove 0.5 0 -1\n"));
        Assert.DoesNotContain(Message, screens[^2]);
        Assert.Contains(Message, screens[^1]);
        Assert.Equal(SoundState.Playing, Sounds.Alarm1.State);
        Assert.True(Sounds.Alarm1.IsLooped);
    }

    [Fact]
    public void Detection_ComparesAnAxisAlsoWhenItsReadingCrossesZero()
    {
        // X reads -0.5 before arming. A move to -0.4 stays quiet, while the jump to 0.3 crosses
        // zero and must still count as a large change.
        var screens = Screens(Launch("ok\nmove -0.5 0 -1\n" + Hold + "wait 10\nmove -0.4 0 -1\nmove 0.3 0 -1\n"));
        Assert.DoesNotContain(Message, screens[^2]);
        Assert.Contains(Message, screens[^1]);
        // A large change on the Y axis alone also sets off the alarm.
        Assert.Contains(Message, LastScreen(Launch(Hold + "wait 10\nmove 0 -0.5 -1\n")));
    }

    [Fact]
    public void Stop_TheThirdBackSilencesTheAlarmAndRemovesTheMessage()
    {
        // The last three screens come after the second back, the third back and the tap on the
        // info image. The alarm holds through two backs and only the third one ends it.
        var screens = Screens(Launch(Watching + "move 0.5 0 -1\nback\nback\nback\ntap imageInfo\n"));
        Assert.Contains(Message, screens[^3]);
        Assert.DoesNotContain(Message, screens[^2]);
        Assert.Equal(SoundState.Stopped, Sounds.Alarm1.State);
        Assert.StartsWith("About", screens[^1]);
    }

    [Fact]
    public void Trial_ElevenArmingsUseItUp_TheFullVersionHasNoLimit()
    {
        // Each round arms the alarm (which counts one try) and disarms it with back. After eleven
        // rounds, the twelfth hold is refused.
        var tries = string.Concat(Enumerable.Repeat(Hold + "back\n", 11));
        var output = Launch("ok\n" + tries + "press imageActivate\nwait 1\ntap buttonFullVersion\n");
        Assert.Contains("To continue to use Burlgar Alarm please purchase full version.", output);
        // The screen after the refused hold shows no countdown, only the purchase message. The buy
        // button then opens the app's store page.
        Assert.DoesNotContain("此设备将在", Screens(output)[^2]);
        Assert.Contains("(the phone opens: Marketplace details of this app (Applications))", output);
        // With a bought licence, the same hold arms past the trial limit and the buy button is
        // gone.
        var full = LastScreen(Launch("press imageActivate\nwait 1\n", bought: true));
        Assert.Contains("此设备将在", full);
        Assert.DoesNotContain("buttonFullVersion", full);
    }

    [Fact]
    public void SettingsAlarm_TrialOffersOneAndTwo_TheChoicePreviewsForASecond()
    {
        // 高音 is locked in the trial and gives a message box with an empty caption. 入侵警报 is
        // accepted, becomes the button's text and starts playing Alarm2 as a preview.
        var output = Launch("ok\ntap imageSettings\ntap buttonChangeAlarm\npress 高音\npress 入侵警报\n");
        Assert.Contains("[] Available in full version", output);
        Assert.Contains("Button buttonChangeAlarm: 入侵警报", LastScreen(output));
        Assert.Equal(SoundState.Playing, Sounds.Alarm2.State);
        // Choosing it again and waiting one second shows that the preview stops after that second.
        Launch("tap imageSettings\ntap buttonChangeAlarm\npress 入侵警报\nwait 1\n");
        Assert.Equal(SoundState.Stopped, Sounds.Alarm2.State);
    }

    [Fact]
    public void FullVersion_AlarmThreeVibratesWhenChosenAndWhileSounding()
    {
        // On the full version, choosing 电击声 vibrates for 1 s. When that alarm later sounds it
        // vibrates for 3 s, and the backs that stop the alarm also stop the vibration and Alarm3.
        var output = Launch("ok\ntap imageSettings\ntap buttonChangeAlarm\npress 电击声\nback\n" + Hold + "wait 10\nmove 0.5 0 -1\nback\nback\nback\n", bought: true);
        Assert.Contains("(the phone vibrates for 1 s)", output);
        Assert.Contains("(the phone vibrates for 3 s)", output);
        Assert.Contains("(the phone stops vibrating)", Screens(output)[^2]);
        Assert.Equal(SoundState.Stopped, Sounds.Alarm3.State);
    }

    [Fact]
    public void SettingsCountdown_CyclesInFivesFromThirtyBackToFiveAndIsKept()
    {
        // Starting from the default of 10, five taps step 10→15→20→25→30, and the fifth wraps to
        // 5.
        var output = Launch("ok\ntap imageSettings\n" + string.Concat(Enumerable.Repeat("tap buttonCountdown\n", 5)) + "back\n");
        foreach (var seconds in new[] { 15, 20, 25, 30, 5 })
            Assert.Contains("开启防盗报警器倒计时 " + seconds + " 秒", output);
        // The next launch starts its countdown at the saved 5 seconds.
        Assert.Contains("TextBlock: 5", LastScreen(Launch("press imageActivate\nwait 1\n")));
    }

    [Fact]
    public void SettingsSensitivity_TheSliderDecidesWhichMoveTriggers()
    {
        // With sensitivity 0.6, a move of X to 0.5 stays quiet and a move to 0.7 sets off the
        // alarm.
        var screens = Screens(Launch("ok\ntap imageSettings\nslide SliderSensitivity 0.6\nback\n" + Hold + "wait 10\nmove 0.5 0 -1\nmove 0.7 0 -1\n"));
        Assert.DoesNotContain(Message, screens[^2]);
        Assert.Contains(Message, screens[^1]);
    }

    [Fact]
    public void SettingsSensorTest_TheOverlayClosesOnAMoveOrOnBack()
    {
        // The screens are 0 start, 1 settings, 2 test tap, 3 wait, 4 move, 5 test tap, 6 wait, 7
        // move, 8 test tap and 9 back. Each move closes the overlay, back closes it and stays on
        // Settings, and no timer is left afterwards.
        var screens = Screens(Launch("ok\ntap imageSettings\ntap buttonTestAcc\nwait 1\nmove 0.5 0 -1\ntap buttonTestAcc\nwait 1\nmove -0.5 0 -1\ntap buttonTestAcc\nback\n"));
        Assert.Contains("检测中", screens[3]);
        Assert.DoesNotContain("检测中", screens[4]);
        Assert.Contains("检测中", screens[6]);
        Assert.DoesNotContain("检测中", screens[7]);
        Assert.Contains("检测中", screens[8]);
        Assert.DoesNotContain("检测中", screens[9]);
        Assert.StartsWith("Settings", screens[9]);
        Assert.Empty(Deployment.Current.Dispatcher.Timers);
    }

    [Fact]
    public void SettingsMessage_TheEditedTextIsSavedOnBackAndShownByTheAlarm()
    {
        // The text typed in settings is saved on back, and a later launch's alarm shows it.
        Launch("ok\ntap imageSettings\ntype textBoxForDarkBackgroundsMessage 放下手机\nback\n");
        Assert.Contains("放下手机", LastScreen(Launch(Hold + "wait 10\nmove 0.5 0 -1\n")));
    }

    [Fact]
    public void SettingsLockScreen_TheDisableButtonShowsInLockScreenModeAndTheChoiceIsSaved()
    {
        // After "cancel" the app is not in lock-screen mode, so settings hides the disable button.
        Assert.DoesNotContain("buttonDisableLockScreen", LastScreen(Launch("cancel\ntap imageSettings\n")));
        Assert.Contains("[重启防盗报警器] 退出并重启应用以使设置生效", Launch("ok\ntap imageSettings\ntap buttonDisableLockScreen\n"));
        // Disabling lock-screen mode is saved, so the next launch asks the question again.
        Assert.Contains(Question, Launch("cancel\n"));
    }

    [Fact]
    public void Persistence_SettingsSurviveLeavingAndRelaunch()
    {
        Launch("ok\ntap imageSettings\ntap buttonChangeAlarm\npress 入侵警报\ntap buttonCountdown\nslide SliderSensitivity 0.4\nback\n");
        var screen = LastScreen(Launch("tap imageSettings\n"));
        Assert.Contains("Button buttonChangeAlarm: 入侵警报", screen);
        Assert.Contains("倒计时 15 秒开启防盗报警器", screen);
        Assert.Contains("Slider SliderSensitivity: 0.4", screen);
        // Input that ends on the settings page is the Start key: the app is deactivated and saves.
        Launch("tap imageSettings\nslide SliderSensitivity 0.5\n");
        Assert.Contains("Slider SliderSensitivity: 0.5", LastScreen(Launch("tap imageSettings\n")));
    }

    [Fact]
    public void About_ShowsTheVersionAndOpensMailRatingAndMoreApps()
    {
        // The e-mail, rating and more-apps buttons each print the page the phone would open. Back
        // then leaves About for the main page.
        var output = Launch("ok\ntap imageInfo\ntap buttonEmail\ntap buttonRate\ntap buttonMoreApps\nback\n");
        Assert.Contains("TextBlock textBlockVersion: Trial Version 1.6", output);
        Assert.Contains("(the phone opens: E-mail to support@evvitec.example, subject \"Burglar Alarm feedback\", body \"\")", output);
        Assert.Contains("(the phone opens: Marketplace review of this app)", output);
        Assert.Contains("(the phone opens: Marketplace search for \"brarivio software\" in Applications)", output);
        Assert.StartsWith("MainPage", LastScreen(output));
        Assert.Contains("TextBlock textBlockVersion: 完全版本: 1.6", Launch("tap imageInfo\n", bought: true));
    }
}
