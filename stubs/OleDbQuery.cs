// What Grid++Report's OLE DB link to the maker's SQL Server did for the report stand-in: runs a
// template's query, written in SQL Server's dialect, on the program's PostgreSQL database. The
// connection string is the program's own with "Provider=SQLOLEDB.1;" before it; :Name in the
// query is the report parameter Name. The dialect is turned as the query needs it: [a].[b]
// names, 'text' column aliases, ISNULL, CONVERT(VARCHAR(n), x), "execute proc a, b" and a flag
// compared with 0 or 1 (the database's boolean takes '0'/'1').
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace StandIns
{
    internal static class OleDbQuery
    {
        public static DataTable Run(string connectionString, string sql, Func<string, string> parameter)
        {
            List<string> values = new List<string>();
            string text = Translate(sql, values, parameter);
            string npgsql = Regex.Replace(connectionString ?? "", @"(?i)\bProvider\s*=[^;]*;?", "");
            DataTable table = new DataTable();
            using (NpgsqlConnection connection = new NpgsqlConnection(npgsql))
            using (NpgsqlCommand command = new NpgsqlCommand(text, connection))
            {
                for (int i = 0; i < values.Count; i++)
                {
                    command.Parameters.Add(new NpgsqlParameter("p" + i, NpgsqlDbType.Unknown) { Value = (object)values[i] ?? DBNull.Value });
                }
                connection.Open();
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
                {
                    adapter.Fill(table);
                }
            }
            return table;
        }

        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "then", "else", "when", "and", "or", "like", "in", "is", "not", "by", "return", "between", "case", "where", "on", "set", "values"
        };

        internal static string Translate(string sql, List<string> values, Func<string, string> parameter)
        {
            // Under SQL Server, EXEC runs a stored procedure; here it becomes a select from a
            // function of the same name with the same argument text, so such a template needs a
            // set-returning function of that name in the PostgreSQL database.
            Match exec = Regex.Match(sql, @"^\s*exec(ute)?\s+([\w\[\]\.]+)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (exec.Success)
            {
                sql = "select * from " + exec.Groups[2].Value + "(" + exec.Groups[3].Value + ")";
            }
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int end = i + 1;
                    while (end < sql.Length && !(sql[end] == '\'' && (end + 1 >= sql.Length || sql[end + 1] != '\'')))
                    {
                        end += sql[end] == '\'' ? 2 : 1;
                    }
                    string literal = sql.Substring(i, Math.Min(end + 1, sql.Length) - i);
                    i = end + 1;
                    if (IsAlias(result.ToString(), sql.Substring(Math.Min(i, sql.Length))))
                    {
                        string code = result.ToString().TrimEnd();
                        result.Length = 0;
                        result.Append(code);
                        if (!Regex.IsMatch(code, @"(?i)\bas$"))
                        {
                            result.Append(" AS");
                        }
                        result.Append(" \"").Append(literal.Substring(1, literal.Length - 2).Replace("''", "'")).Append('"');
                    }
                    else
                    {
                        result.Append(literal);
                    }
                }
                else if (c == '[')
                {
                    int end = sql.IndexOf(']', i);
                    string name = sql.Substring(i + 1, end - i - 1);
                    result.Append(Regex.IsMatch(name, @"^\w+$") ? name : "\"" + name + "\"");
                    i = end + 1;
                }
                else if (c == ':' && i + 1 < sql.Length && char.IsLetter(sql[i + 1]) && (i == 0 || sql[i - 1] != ':'))
                {
                    int end = i + 1;
                    while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_'))
                    {
                        end++;
                    }
                    values.Add(parameter(sql.Substring(i + 1, end - i - 1)));
                    result.Append("@p").Append(values.Count - 1);
                    i = end;
                }
                else
                {
                    int end = i;
                    while (end < sql.Length && sql[end] != '\'' && sql[end] != '[' && sql[end] != ':')
                    {
                        end++;
                    }
                    if (end == i)
                    {
                        end++;
                    }
                    result.Append(TranslateCode(sql.Substring(i, end - i)));
                    i = end;
                }
            }
            return Convert(result.ToString());
        }

        private static bool IsAlias(string before, string after)
        {
            if (Regex.IsMatch(before, @"(?i)\bas\s*$"))
            {
                return true;
            }
            Match word = Regex.Match(before, @"([\w\)\]""]+)\s+$");
            return word.Success && !Keywords.Contains(word.Groups[1].Value)
                && Regex.IsMatch(after, @"(?i)^\s*(,|from\b|$)");
        }

        /// <summary>
        /// Only ISNULL and the 0/1 comparisons are turned here, with names, aliases and CONVERT
        /// handled elsewhere; any other SQL Server syntax, such as TOP or GETDATE, goes to
        /// PostgreSQL as written.
        /// </summary>
        private static string TranslateCode(string code)
        {
            code = Regex.Replace(code, @"(?i)\bisnull\s*\(", "COALESCE(");
            // A quoted '0' or '1' is an untyped literal to PostgreSQL and takes the type of the
            // other side, so a numeric column compared with 0 still matches after this.
            return Regex.Replace(code, @"(=|<>)(\s*)([01])(?![\w\.])", "$1$2'$3'");
        }

        /// <summary>
        /// CONVERT(type, expression) becomes CAST(expression AS type).
        /// </summary>
        private static string Convert(string sql)
        {
            Match m;
            while ((m = Regex.Match(sql, @"(?i)\bCONVERT\s*\(\s*(\w+(\s*\(\s*\d+\s*\))?)\s*,")).Success)
            {
                int depth = 1;
                int end = m.Index + m.Length;
                while (end < sql.Length && depth > 0)
                {
                    if (sql[end] == '(') depth++;
                    if (sql[end] == ')') depth--;
                    end++;
                }
                string expression = sql.Substring(m.Index + m.Length, end - 1 - m.Index - m.Length);
                sql = sql.Substring(0, m.Index) + "CAST(" + expression.Trim() + " AS " + m.Groups[1].Value + ")" + sql.Substring(end);
            }
            return sql;
        }
    }
}
