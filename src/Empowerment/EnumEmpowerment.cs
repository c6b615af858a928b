namespace Obneza.Empowerment
{
    /// <summary>
    /// The actions the code names through this enum (an action's ControlName is the member's name).
    /// The first commit casts the values 31 and 32 (MealEmpowerment) without naming them; their
    /// names are not known here, so they read as "31" and "32".
    /// </summary>
    public enum EnumEmpowerment
    {
        // An approver's monthly limits: the amount is the employee's Comment on the action.
        MonthDerateLimit = 100,
        MonthDiscountLimit = 101,
        MonthGratisLimit = 102,
        // A derate (a sum off the bill); the employee's Comment on it is the most per bill.
        Derate = 103
    }
}
