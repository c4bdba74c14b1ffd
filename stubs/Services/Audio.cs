// Stand-in for the audio service (AudioMgr): each sound asked for is logged.
namespace Qarth
{
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        public void PlaySound(string name)
        {
            Log.i("[audio] " + name);
        }

        public void PlaySoundShoot(string name)
        {
            Log.i("[audio] " + name);
        }
    }
}
