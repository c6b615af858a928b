using System;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.CRMDAL.ScoreDataSetTableAdapters;

namespace Obneza.CRM
{
    /// <summary>
    /// A card type's score rule: points by payment method (a rate of each method's amount) or by
    /// what was consumed (scoreRuleSettings: a rate for each dish type or charge item).
    /// </summary>
    public class ScoreRule
    {
        public ScoreDataSet.ScoreRuleSettingDataTable scoreRuleSettings;

        private ScoreDataSet.ScoreRulesRow rule;

        public ScoreRule(Guid scoreRuleId)
        {
            ScoreDataSet.ScoreRulesDataTable rules = new ScoreRulesTableAdapter().GetDataById(scoreRuleId);
            rule = rules.Count > 0 ? rules[0] : null;
            scoreRuleSettings = new ScoreRuleSettingTableAdapter().GetDataByScoreRuleId(scoreRuleId);
        }

        /// <summary>
        /// The rule exists and has rates.
        /// </summary>
        public bool IsHaveSettings
        {
            get { return rule != null && scoreRuleSettings.Count > 0; }
        }

        public bool IsByPaymentMethod
        {
            get { return rule != null && rule.IsByPaymentMethod; }
        }

        /// <summary>
        /// Points are of the amount charged (after discounts), not of the amount due.
        /// </summary>
        public bool IsUseDiscountValue
        {
            get { return rule != null && rule.IsUseDiscountValue; }
        }

        /// <summary>
        /// The points an amount paid by the method earns; none when the rule has no rate for it.
        /// </summary>
        public decimal CalcScore(int paymentMethodId, decimal amount)
        {
            foreach (ScoreDataSet.ScoreRuleSettingRow row in scoreRuleSettings)
            {
                if (!row.IsPaymentMethodIdNull() && row.PaymentMethodId == paymentMethodId)
                {
                    return row.ScoreRate * amount;
                }
            }
            return 0;
        }
    }
}
