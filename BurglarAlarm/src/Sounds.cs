/*
 * Holds one looping SoundEffectInstance for each of nine alarm tones plus two one-shot interface
 * effects, all loaded from WAV files in the app package. InitiateSounds must run before anything
 * else here, since every field stays null until then; App's constructor calls it. PlayAlarm picks
 * the tone from Vars.AlarmNo, while StopAlarms stops all nine, so the caller need not remember
 * which one is playing. FrameworkDispatcher.Update is called after loading and after playing
 * because XNA audio used from a Silverlight phone app depends on it being pumped.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using System.Windows;

namespace Burglar_Alarm
{
    public class Sounds
    {
        public static SoundEffectInstance Alarm1;
        public static SoundEffectInstance Alarm2;
        public static SoundEffectInstance Alarm3;
        public static SoundEffectInstance Alarm4;
        public static SoundEffectInstance Alarm5;
        public static SoundEffectInstance Alarm6;
        public static SoundEffectInstance Alarm7;
        public static SoundEffectInstance Alarm8;
        public static SoundEffectInstance Alarm9;
        public static SoundEffectInstance FingerPress;
        public static SoundEffectInstance IconSelect;

        public static void InitiateSounds()
        {
            // Snd is reused for each file; every field gets its own instance from its own
            // SoundEffect.
            var Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm1.wav"));
            Alarm1 = Snd.CreateInstance();
            // Looping makes an alarm sound continuously until StopAlarms is called.
            Alarm1.IsLooped = true;

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm2.wav"));
            Alarm2 = Snd.CreateInstance();
            Alarm2.IsLooped = true;

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm3.wav"));
            Alarm3 = Snd.CreateInstance();
            Alarm3.IsLooped = true;

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm4.wav"));
            Alarm4 = Snd.CreateInstance();
            Alarm4.IsLooped = true;

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm5.wav"));
            Alarm5 = Snd.CreateInstance();
            Alarm5.IsLooped = true;

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm6.wav"));
            Alarm6 = Snd.CreateInstance();
            Alarm6.IsLooped = true;

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm7.wav"));
            Alarm7 = Snd.CreateInstance();
            Alarm7.IsLooped = true;

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm8.wav"));
            Alarm8 = Snd.CreateInstance();
            Alarm8.IsLooped = true;

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/alarm9.wav"));
            Alarm9 = Snd.CreateInstance();
            Alarm9.IsLooped = true;

            // The two interface sounds keep IsLooped false, so each plays once per Play call.
            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/FingerPress.wav"));
            FingerPress = Snd.CreateInstance();

            Snd = SoundEffect.FromStream(TitleContainer.OpenStream("Sounds/IconSelect.wav"));
            IconSelect = Snd.CreateInstance();

            FrameworkDispatcher.Update();
        }

        public static void StopAlarms()
        {
            // All nine are stopped unconditionally, so whichever tone PlayAlarm started is
            // silenced.
            Alarm1.Stop();
            Alarm2.Stop();
            Alarm3.Stop();
            Alarm4.Stop();
            Alarm5.Stop();
            Alarm6.Stop();
            Alarm7.Stop();
            Alarm8.Stop();
            Alarm9.Stop();
        }

        public static void PlayAlarm()
        {
            // AlarmNo selects the instance of the same number, e.g. 3 plays Alarm3 loaded from
            // alarm3.wav; a value outside 1 to 9, such as a stored 0, matches no case and nothing
            // plays.
            switch (Vars.AlarmNo)
            {
                case 1:
                    Alarm1.Play();
                    break;
                case 2:
                    Alarm2.Play();
                    break;
                case 3:
                    Alarm3.Play();
                    break;
                case 4:
                    Alarm4.Play();
                    break;
                case 5:
                    Alarm5.Play();
                    break;
                case 6:
                    Alarm6.Play();
                    break;
                case 7:
                    Alarm7.Play();
                    break;
                case 8:
                    Alarm8.Play();
                    break;
                case 9:
                    Alarm9.Play();
                    break;
            }
            FrameworkDispatcher.Update();
        }

        public static void FXIcon()
        {
            IconSelect.Play();
        }
    }
}
