/*
 * Declares four calls an entity controller implements: Init, Release, Reset and Update.
 */
namespace SydaTia.Game
{
    public interface IEntityController
    {
        void Init();
        void Release();
        void Reset();
        void Update();
    }
}
