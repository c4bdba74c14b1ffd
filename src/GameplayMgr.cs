using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The scene's start object: it loads the tables and the save, starts the managers, opens the
    /// main screen and the world, runs the world each frame and saves on the way out. The world's
    /// objects sit under it.
    /// </summary>
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        public Transform EntityRoot
        {
            get { return transform; }
        }

        private void Start()
        {
            TDTableLoader.Load(TableConfig.tables);
            AbTestActor.ModifyDefineValue();
            gameObject.AddComponent<CommonResModule>();
            gameObject.AddComponent<UIDataModule>();

            TSingleton<GameDataMgr>.S.Init();

            TSingleton<OnTrialMgr>.S.Init();
            TSingleton<SpecialEventMgr>.S.Init();
            TSingleton<AchievementMgr>.S.Init();

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainGamePanel);
            TSingleton<DailyBuffMgr>.S.Init();
            TSingleton<WorldController>.S.Init();
            TSingleton<OfflineTimeMgr>.S.Init();
        }

        private void Update()
        {
            TSingleton<WorldController>.S.Update();
            TSingleton<GameDataMgr>.S.Save(false);
        }

        private void FixedUpdate()
        {
            TSingleton<WorldController>.S.FixedUpdate();
        }

        private void OnApplicationPause(bool pause)
        {
            TSingleton<TimeUpdateMgr>.S.OnApplicationPause(pause);
            if (pause)
            {
                TSingleton<GameDataMgr>.S.Save(true);
            }
        }

        private void OnApplicationQuit()
        {
            TSingleton<GameDataMgr>.S.Save(true);
        }
    }
}
