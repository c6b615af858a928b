/*
 * Exception for a table locked by another operator; the last constructor composes that message
 * from table, operator and computer.
 */
using System;
using System.Runtime.Serialization;

namespace Obneza.Meal
{
    public class LockException : System.Exception, ISerializable
    {
        public LockException() { }
        public LockException(string message) : base(message) { }
        public LockException(string message,System.Exception inner) : base(message, inner) { }

        /// <summary>
        /// tableNo fills placeholder {2}, after operatorNo {0} and computer {1}, so the message
        /// reads operator, then computer, then table.
        /// </summary>
        public LockException(string tableNo, string operatorNo, string computer)
            : base(string.Format("操作员{0}正在计算机“{1}”上操作台位{2}，暂不能操作！", operatorNo, computer, tableNo))
        {
            
        }
    }
}
