using System.Collections.Generic;
using UnityEngine;

namespace SocialServices
{
    public class EditorSocialService : ISocialService, ILeaderboardHash, IAchievementHash
    {
        #region ISocialService implementation

        /// <summary>
        ///  Спрашивает Social Service о необходимости авторизации пользователя. 
        /// Использует callback (обратный вызов) в качестве результата.
        /// Возвращает:
        /// <b>true</b> - в случае если пользователь не авторизован
        /// <b>false</b> - в случае если пользователь не нуждается в авторизации
        /// </summary>
        /// <param name="callback">Отображает заершилась ли попытка об авторизации успехом и вся ли необходимая информации есть для авторизации</param>
        public void AskForAuthIfNedeed(System.Action<bool> callback)
        {
            if (callback != null)
                callback(true);
        }

        /// <summary>
        /// Все названия ачивок должны быть уникальны
        /// </summary>
        /// <param name="progress">Прогресс.</param>
        /// <param name="achievementID">Уникальное название ачивки.</param>
        /// <param name="callback">Уведомление о результате.</param>
        public void ReportAchievementProgress(double progress, string achievementID, System.Action<bool> callback)
        {
            Debug.Log(string.Format("[ReportAchievementProgress progress={0}, achievementID={1}]", progress, achievementID));
        }

        /// <summary>
        /// Отправляет очки в лидербоард
        /// </summary>
        /// <param name="score">Количество очков.</param>
        /// <param name="board">Уникальное название лидерборда.</param>
        /// <param name="callback">Уведомление о результате.</param>
        public void ReportLeaderboardScore(long score, string board, System.Action<bool> callback)
        {
            Debug.Log(string.Format("[ReportLeaderboardScore score={0}, board={1}]", score, board));
        }

        /// <summary>
        /// Загружает данные об ачивках
        /// </summary>
        /// <param name="achiviments">Ачивки, данные которых требуется получить.</param>
        /// <param name="callback">Уведомление об окончании загрузки.</param>
        public void LoadAchivimentsData(List<SocialServiceAchievement> achiviments, System.Action callback)
        {
            Debug.Log("LoadAchivimentsData");
            if (callback != null)
                callback();
        }

        /// <summary>
        /// Показывает лидербоард установленный по умолчанию
        /// </summary>
        public void ShowDefaultLeaderboard()
        {
            Debug.Log("ShowDefaultLeaderboard");
        }

        /// <summary>
        /// Отображает ачивки для данной социальной сети или только напрямую обьявленые(или загруженные с помощью LoadAchivimentsData) 
        /// </summary>
        public void ShowDefaultAchievementsUI()
        {
            Debug.Log("ShowDefaultAchivimentsUI");
        }

        /// <summary>
        /// Возвращает на полученные данные об авторизированности пользователя в данной социальной сети
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IHasAchievement, ILeaderboardHash

        public string GetAchievementID(AchievementName name)
        {
            return string.Format("EditorAchievement_{0}", name); 
        }

        public string GetLeaderboardID(LeaderboardName name)
        {
            return string.Format("EditorLeaderboard_{0}", name);
        }

        #endregion

    }
}
