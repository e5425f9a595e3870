/*
 * Keeps one achievement progress recorder per row of the achievement config table. The recorders
 * sit in a list that is kept with the saved data, and a lazily built dictionary indexes them by
 * id. InitAll runs after the dirty recorder is set: it adds recorders for new config rows and
 * rebinds existing ones. UpdateNetData then marks achievements complete from server mission
 * records and raises one checked event.
 */
using System.Collections.Generic;
using SydaTia.Game;
using QuickEngine.Extensions;

namespace Ixberex
{
    public class CreditAchieveData : DataDirtyHandler
    {
        public List<CreditAchieveRecorder> lstAchieves;

        /// <summary>
        /// Built on first use from lstAchieves and kept in step with it by InitAll; a repeated id
        /// in the list makes the build throw.
        /// </summary>
        private Dictionary<int, CreditAchieveRecorder> m_DicAchieves;
        public void InitAll()
        {
            for (int i = 0; i < TDCreditAchievementTable.dataList.Count; i++)
            {
                TDCreditAchievement achievement = TDCreditAchievementTable.dataList[i];
                // Recorders loaded from the save keep their progress; they only get the config and
                // the dirty recorder bound again.
                if (!GetAchieveMap().ContainsKey(achievement.id))
                {
                    CreditAchieveRecorder recorder = new CreditAchieveRecorder();
                    recorder.SetDirtyRecorder(m_Recorder);
                    recorder.BindConf(achievement);
                    GetAchieveMap().TryAddKey(recorder.id, recorder);
                    lstAchieves.Add(recorder);
                }
                else
                {
                    GetAchieveMap()[achievement.id].SetDirtyRecorder(m_Recorder);
                    GetAchieveMap()[achievement.id].BindConf(achievement);
                }
            }

            SetDataDirty();
        }

        public Dictionary<int, CreditAchieveRecorder> GetAchieveMap()
        {
            if (m_DicAchieves == null)
            {
                m_DicAchieves = new Dictionary<int, CreditAchieveRecorder>();
                if (lstAchieves == null)
                {
                    lstAchieves = new List<CreditAchieveRecorder>();
                }
                for (int i = 0; i < lstAchieves.Count; i++)
                {
                    m_DicAchieves.Add(lstAchieves[i].id, lstAchieves[i]);
                }
            }
            return m_DicAchieves;
        }

        public CreditAchieveRecorder GetAchieveRecorder(int id)
        {
            if (GetAchieveMap().ContainsKey(id))
            {
                return m_DicAchieves[id];
            }
            return null;
        }

        public void UpdateNetData(List<CreditHttpPortData.Mission_Query.RecordsItem> records)
        {
            for (int i = 0; i < records.Count; i++)
            {
                TDCreditAchievement conf = TDCreditAchievementTable.GetAchievementConf(records[i].mission_id);
                // Records whose mission_id has no matching config are skipped.
                if (conf != null) GetAchieveRecorder(conf.id).Complete();
            }

            TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditAchievementChecked);
            SetDataDirty();
        }
    }
}
