using System;

namespace Obneza.DBUtility
{
    /// <summary>
    /// Marks a business method whose writes belong together. The writes are made in one
    /// transaction by the DB* class each method calls, so the mark itself does nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MARSTransactionAttribute : Attribute
    {
    }
}
