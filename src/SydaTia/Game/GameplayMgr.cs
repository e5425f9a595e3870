/*
 * Sets up the gameplay session and tracks time spent away. InitGameplay creates the player data
 * manager, resource loader, sprite handler and effect pool, checks for an offline reward, listens
 * for pause and focus changes, opens the merge panels and starts a one-second repeating income
 * timer. The last-play timestamp is saved every 60 real-time seconds and whenever focus is lost.
 * At start-up and on unpause, that timestamp is compared with the current time to decide whether
 * to show the offline panel.
 */
using Ixberex;
using UnityEngine;
using System;
using DG.Tweening;

namespace SydaTia.Game
{
    /// <summary>
    /// Gameplay manager.
    /// </summary>
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        private PlayerInfoMgr m_PlayInfoMgr;

        private ResLoader m_Loader;
        public ResLoader ResLoader
        {
            get
            {
                return m_Loader;
            }
        }

        private SpritesHandler m_SprHandler;
        public SpritesHandler GameSprHandler
        {
            get
            {
                return m_SprHandler;
            }
        }


        public Transform trsRootEffect;

        public Transform trsRootEntity;

        int m_GameplayTimer = 0;
        bool m_Inited = false;
        bool m_IsPlaying = false;
        public bool isPlaying
        {
            get
            {
                return m_IsPlaying;
            }
            set
            {
                m_IsPlaying = value;
            }
        }


        public void InitGameplay()
        {
            Input.multiTouchEnabled = false;
            // Created first because its constructor loads the saved data that the later steps
            // read.
            m_PlayInfoMgr = new PlayerInfoMgr();
            m_Loader = ResLoader.Allocate(GetType().Name);
            m_SprHandler = new SpritesHandler();
            InitGamePool();
            InitAudio();

            // Must run before anything rewrites the stored timestamp, because it reads the
            // previous session's value. It also starts the 60-second save timer.
            CheckTimeReward();
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationPauseChange, OnGamePauseChange);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationFocusChange, OnGameFocusChange);

       
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.LogoPanel);

            TSingleton<MergeMgr>.S.Init();

            // Repeats every second of scaled time, and each tick adds the summed slot income to
            // the coins.
            TMonoSingleton<Timer>.S.Post2Scale((v) =>
            {
                PlayerInfoMgr.AddProfit();
            }, 1, -1);
        }

        void InitAudio()
        {
            SoundButton.defaultClickSound = TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON, "");
          
        }

        protected void InitGamePool()
        {
            TMonoSingleton<EffectControl>.S.InitEffectControl(m_Loader);
        }

        public void StartTimeRecord()
        {
            // Writes the current timestamp at once, so the stored value does not wait for the
            // first 60-second tick.
            OnGameTimeRecord(0);
            m_GameplayTimer = TMonoSingleton<Timer>.S.Post2Really((v) =>
            {
                OnGameTimeRecord(v);
            }, 60, -1);
        }


        void OnGamePauseChange(int key, params object[] args)
        {
            bool isPause = (bool)args[0];
            if(!isPause)
            {
                Log.i("Game Unpause.");
                CheckTimeReward(true);
            }
        }

        void OnGameFocusChange(int key, params object[] args)
        {
            bool isFocus = (bool)args[0];
            if(isFocus)
            {
                return;
            }

            // Saved as soon as focus is lost, so the offline check after returning measures from
            // this moment.
            DataClassHandler<GameData>.data.lastPlayTimeString = CustomExtensions.GetTimeStamp();
            DataClassHandler<GameData>.Save();
        }


        void OnGameTimeRecord(int count)
        {
            DataClassHandler<GameData>.data.lastPlayTimeString = CustomExtensions.GetTimeStamp();
            DataClassHandler<GameData>.Save();
        }

        void CheckTimeReward( bool isPauseCheck = false )
        {
            string lastT = DataClassHandler<GameData>.data.lastPlayTimeString;
            if (!string.IsNullOrEmpty(lastT) && lastT != "0")
            {
                DateTime startTime;
                DateTime endTime;
                string tmp;
                startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
                tmp = CustomExtensions.GetTimeStamp();
                if (!String.IsNullOrEmpty(tmp))
                {
                    long ticks = long.Parse(tmp);
                    // ticks first holds the current timestamp and is then replaced by the stored
                    // one. If the stored value does not parse, TryParse leaves ticks at 0.
                    long.TryParse(lastT, out ticks);
                    // The stored value is read as milliseconds since the 1970 epoch.
                    endTime = startTime.AddMilliseconds(ticks);

                    
                    TimeSpan span = DateTime.UtcNow - endTime;
                    int offlineSeconds = (int)span.TotalSeconds;

                    Log.i(offlineSeconds);
                    // Example: a timestamp saved 10 minutes ago gives 600 seconds, which opens the
                    // offline panel with 600. A gap of 90 seconds would not open it.
                    if (offlineSeconds > 120)
                    {
                        if(isPauseCheck)
                            PlayOffTimeInter();
                        TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.OfflinePanel, null, offlineSeconds);
                    }
                }

            }

            // On unpause the 60-second timer is already running from start-up, so it is not
            // started a second time.
            if (!isPauseCheck)
            {
                StartTimeRecord();
            }

        }

        public bool CheckisOnline()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                return false;
            else
                return true;
        }



        void PlayOffTimeInter()
        {
           
        }


    }
}
