using UnityEngine;

namespace EscapeEngine.Minigame
{
    /// <summary>
    /// Класс MinigamesManager управляет запуском, завершением и управлением мини-играми в игре.
    /// </summary>
    public class MinigamesManager : MonoSingleton
    {
        #region Singleton

        private static MinigamesManager m_Instance = null;

        public static MinigamesManager Instance
        {
            get
            {
                // The instance is created lazily and Init runs only once, when creation succeeds.
                if (m_Instance == null)
                {
                    m_Instance = (MinigamesManager)InitSingleton(typeof(MinigamesManager));
                    if (m_Instance == null)
                    {
                        // On failure the property returns null and tries to create the instance
                        // again on the next access.
                        Debug.LogError("Problem during the creation of " + typeof(MinigamesManager).ToString());
                    }
                    else
                    {
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        #endregion
        public void Start()
        {
        }

        /// <summary>
        /// Метод запускает выбранную мини-игру.
        /// </summary>
        /// <param name="minigame">Игра, которую необходимо запустить.</param>
        public void OpenMinigame(Minigame minigame)
        {
        }

        /// <summary>
        /// Метод завершает работу выбранной мини-игры.
        /// </summary>
        /// <param name="minigame">Игра, работу которой необходимо завершить.</param>
        public void CloseMinigame(Minigame minigame)
        {
        }
    }
}
