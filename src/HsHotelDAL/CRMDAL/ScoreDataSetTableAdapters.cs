using System;

namespace Obneza.HsHotelDAL.CRMDAL.ScoreDataSetTableAdapters
{
    public class ScoreRulesTableAdapter : TableAdapterBase
    {
        public ScoreDataSet.ScoreRulesDataTable GetDataById(Guid id)
        {
            return GetData<ScoreDataSet.ScoreRulesDataTable>("select * from dbo.ScoreRules where Id = @p0", id);
        }
    }

    public class ScoreRuleSettingTableAdapter : TableAdapterBase
    {
        public ScoreDataSet.ScoreRuleSettingDataTable GetDataByScoreRuleId(Guid scoreRuleId)
        {
            return GetData<ScoreDataSet.ScoreRuleSettingDataTable>("select * from dbo.ScoreRuleSetting where ScoreRuleId = @p0", scoreRuleId);
        }
    }
}
