/*
 * On awake, sets the default button click sound from the const table, then loads ResHolder's
 * resources synchronously.
 */
using Qarth;

namespace SydaTia.Game
{
    public class CommonResModule : AbstractModule
    {
        protected override void OnComAwake()
        {
            HolderCommondAudio();

            TSingleton<ResHolder>.S.loader.LoadSync();
        }

        private void HolderCommondAudio()
        {
            string btnClickSound = TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, "");
            SoundButton.defaultClickSound = btnClickSound;
        }
    }
}
