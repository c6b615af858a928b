using System;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.CRMDAL.ScoreDataSetTableAdapters;

namespace Obneza.CRM
{
    /// <summary>
    /// A member card type's points rule: points by payment line (points per unit paid in each
    /// payment method) or by the dishes' types (points per unit of each type's amount).
    /// </summary>
    public class ScoreRule
    {
        private ScoreDataSet.ScoreRulesRow rule;

        public ScoreDataSet.ScoreRuleSettingDataTable scoreRuleSettings;

        public ScoreRule(Guid scoreRuleId)
        {
            ScoreDataSet.ScoreRulesDataTable rules = new ScoreRulesTableAdapter().GetDataById(scoreRuleId);
            rule = rules.Count == 0 ? null : rules[0];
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
        /// Dishes score by what they are charged (after discounts) rather than their dues.
        /// </summary>
        public bool IsUseDiscountValue
        {
            get { return rule != null && rule.IsUseDiscountValue; }
        }

        /// <summary>
        /// The points of an amount paid in the payment method.
        /// </summary>
        public decimal CalcScore(int paymentMethodId, decimal payAmount)
        {
            decimal score = 0;
            foreach (ScoreDataSet.ScoreRuleSettingRow setting in scoreRuleSettings)
            {
                if (!setting.IsPaymentMethodIdNull() && setting.PaymentMethodId == paymentMethodId)
                {
                    score += setting.ScoreRate * payAmount;
                }
            }
            return score;
        }
    }
}
