/*
 * Writes a DataTable to a text file as tab-separated lines: first a header of column names, then
 * one line per row built from each cell's ToString().
 */
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Obneza.Meal
{
    public class DataTxtClass
    {

        /// <summary>
        /// DataTable数据写到txt
        /// </summary>
        /// <param name="tmpDataTable">表名</param>
        /// <param name="strFileName">路径</param>
		public void DataTabletoTxt(DataTable tmpDataTable, string strFileName)
		{
			//检查 
			if (tmpDataTable == null)
			{
				// A null table returns before any file is opened, so nothing is created.
				return;
			}

			int rowNum = tmpDataTable.Rows.Count ;

			int columnNum = tmpDataTable.Columns.Count;

			StreamWriter sw ;

			//如果不存在该文件，则创建
			if (File.Exists(strFileName))
			{
				// An existing file is appended to, so each call adds another header-and-rows block
				// after the earlier content.
				sw = File.AppendText(strFileName);
			}
			else
			{
				sw = File.CreateText (strFileName);
			}


			StringBuilder mycolumns = new StringBuilder();

			string strDivStr = string.Empty;


			foreach(DataColumn tmpColumns in tmpDataTable.Columns)
			{
				if (strDivStr == string.Empty)
				{
					strDivStr += tmpColumns.ColumnName;
				}
				else
				{
					strDivStr += "\t" + tmpColumns.ColumnName;
				}
			}

			sw.WriteLine(strDivStr);

			string strRowsStr = string.Empty;

			int i,j;

			for(i=0;i<rowNum;i++)
			{
				strRowsStr = string.Empty ;

				for(j=0;j<columnNum;j++)
				{
					if (j == 0)
					{
						strRowsStr += tmpDataTable.Rows[i][j].ToString();
					}
					else
					{
						// A tab comes before every cell except the first, so three cells A, B, C
						// give "A\tB\tC".
						strRowsStr += "\t" + tmpDataTable.Rows[i][j].ToString();
					}
				}

				sw.WriteLine(strRowsStr);

			}

			// Closing flushes the buffered text to disk and releases the file.
			sw.Close();

		}
    }
}
