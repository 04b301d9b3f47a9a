/*
 * Keeps one persistent game manager, reached through the static gm field, that survives scene
 * loads and holds the monster configuration array. On its first start it begins the background
 * music and runs a one-time coin grant. It handles monster selection, unlock checks against the
 * star count and sprite lookup for the selected monster, all backed by PersistentDataManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PritaLor
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager gm;

        [HideInInspector]
        public bool cheatMode;
        [HideInInspector]
        public bool pauseMode;
        public MonsterData[] monsterData;

        SoundManager soundManager;

        static bool musicPlaying;

        private void Awake()
        {
            // The first instance becomes gm and is kept across scenes; any later one destroys its
            // whole GameObject.
            if (gm == null)
            {
                gm = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            soundManager = SoundManager.Instance;
            // musicPlaying is static, so it stays set across scene loads and the music starts only
            // once.
            if (!musicPlaying)
            {
                soundManager.PlayMusic("music");
                musicPlaying = true;
            }
            // 2.0.0 release migration
            if (!PersistentDataManager.Instance.version_2_0_0)
            {
                // The flag is set and saved whether or not coins are granted, so this block runs
                // once; only players with more than one recorded launch get 5000 coins.
                if (PersistentDataManager.Instance.timesLaunched > 1)
                {
                    PersistentDataManager.Instance.coinCount += 5000;
                }
                PersistentDataManager.Instance.version_2_0_0 = true;
                PersistentDataManager.Instance.Save();
            }
        }

        public void ChangeMonster(int monsterOffset)
        {
            if (monsterOffset < 0 || monsterOffset >= monsterData.Length)
            {
                Debug.Log("Cannot change monster to " + monsterOffset);
                return;
            }
            if (!PersistentDataManager.Instance.persistentMonsterData[monsterOffset].unlocked)
            {
                Debug.Log("Monster " + monsterOffset + " not yet unlocked");
                return;
            }
            PersistentDataManager.Instance.selectedMonster = monsterOffset;
            PersistentDataManager.Instance.Save();
        }

        public bool UpdateMonsterUnlockStatus()
        {
            int starsCount = PersistentDataManager.Instance.GetStarsCount();
            PersistentMonsterData[] monstersData = PersistentDataManager.Instance.persistentMonsterData;
            bool newMonsterUnlocked = false;
            // monsterData and persistentMonsterData are matched by index, so the persistent array
            // needs at least as many entries. Unlocks are changed in memory only; nothing here
            // calls Save.
            for (int i = 0; i < monsterData.Length; i++)
            {
                if (monsterData[i].starsToUnlock <= starsCount && !monstersData[i].unlocked)
                { // unlock new monster
                    monstersData[i].unlocked = true;
                    newMonsterUnlocked = true;
                }
            }
            return newMonsterUnlocked;
        }

        public Sprite GetSprite(UIPlace place)
        {
            return monsterData[PersistentDataManager.Instance.selectedMonster].GetSprite(place);
        }


    }
}
