/*
 * Plain data holder whose constructor copies its five arguments into the read-write properties id,
 * no, description, spell and isInActive.
 */
namespace Obneza.Meal
{
    public class ReturnSalesInfo
    {
        public ReturnSalesInfo(int Id, string No, string Description, string Spell, bool IsInActive)
        {
            this.id = Id;
            this.no = No;
            this.description = Description;
            this.spell = Spell;
            this.isInActive = IsInActive;
        }

        public int id { get; set; }

        public string no { get; set; }

        public string description { get; set; }

        public string spell { get; set; }

        public bool isInActive { get; set; }
    }
}
