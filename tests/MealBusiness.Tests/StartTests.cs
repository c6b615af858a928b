/*
 * Checks operator login: a wrong password returns false and leaves the employee null, an unknown
 * number returns false, and the right pair returns true and fills in employee 001.
 */
using Obneza.Common;
using Obneza.HsHotelDAL;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class StartTests
    {
        [Fact]
        public void OperatorLoginAcceptsTheRightPasswordOnly()
        {
            EmployeeDataSet.EmployeesRow employee = null;
            Assert.False(new Operator().Login("001", "wrong", ref employee));
            Assert.Null(employee);
            Assert.False(new Operator().Login("999", "123", ref employee));
            Assert.True(new Operator().Login("001", "123", ref employee));
            Assert.Equal("001", employee.EmployeeNo);
        }
    }
}
