/*
 * Names of remote-config keys; the only key listed is special_event.
 */
namespace SydaTia.Game
{
    public enum RemoteConfigKey
    {
        special_event,
    }
}
