/*
 * Pushes locally logged CRM records and per-day summary data from the meal system into a central
 * SQL Server database, reached through a connection string the caller passes in. UpLoad first uses
 * IsUpLoad and DateDiff to check that the last order is more than a minute away from now. It then
 * may upsert this store's branch record, and after that works through a fixed sequence of local
 * tables read through typed table adapters. For each row it runs an existence SELECT and then an
 * UPDATE or INSERT through ExecuteCommand, marks the row as uploaded when the central statement
 * affected rows, and writes the flags back through the same adapter. The first four tables end the
 * call as soon as one of them has rows, while the four collection tables after them are all
 * handled in one call. CreateUpLoadData is separate: it asks the local database to build the
 * collection rows for one business day.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Obneza.Common;

namespace Obneza.Meal
{
    /// <summary>
    /// Keeps state on the instance across calls: the logging flag that each UpLoad call sets, and
    /// the branch-info flag that is cleared after the first branch upsert. Reusing one instance is
    /// what stops the branch record from being sent again on every call.
    /// </summary>
    public class UploadCRMForYDL
    {
        private OperateLog log = new OperateLog();
        /// <summary>
        /// Set from the isLog argument at the start of each UpLoad call and read by ExecuteCommand
        /// to decide whether a failed statement is written to the text log. The value stays on the
        /// instance after the call ends.
        /// </summary>
        private bool IsRecordLog;
        /// <summary>
        /// Starts true, so the first UpLoad call that passes the time check sends branch info.
        /// UpLoad sets it false after the branch upsert, and SetUpdataInfo can set it again. A call
        /// stopped by the time check leaves it unchanged.
        /// </summary>
        private bool isUpdataBranchInfo = true;

        /// <summary>
        /// Runs one statement on its own connection and transaction and reports two things. The
        /// return value is true when the statement ran and was committed, and false when it threw
        /// and was rolled back. HasRtnValue is true only when the statement found a row or affected
        /// rows. Callers in this class read only HasRtnValue, so to them a failing statement looks
        /// the same as one that found or changed nothing.
        /// </summary>
        private bool ExecuteCommand(string sqlCommand, string sqlConn, out bool HasRtnValue, params SqlParameter[] parameters)
        {
            // A new connection is opened for every statement, and the finally block closes it. No
            // connection is kept between calls, so each lookup and each write pays for its own
            // open.
            SqlConnection conn = new SqlConnection(sqlConn);
            conn.Open();
            // Every statement, the existence SELECTs included, commits or rolls back on its own.
            // An upsert's lookup and its following UPDATE or INSERT are therefore separate
            // transactions, and another writer can change the central row between them.
            SqlTransaction trans = conn.BeginTransaction();
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = conn;
            myCommand.Transaction = trans;
            // Parameters are attached before any execution. A parameter the SQL text never uses is
            // ignored by SQL Server. A name the SQL uses but that was not supplied makes the
            // statement throw, which takes the rollback path below.
            myCommand.Parameters.AddRange(parameters);

            try
            {
                // Rtn stays 0 unless the statement found a row or affected at least one, and it
                // alone decides HasRtnValue after the commit.
                int Rtn = 0;
                myCommand.CommandText = sqlCommand;
                try
                {
                    // The statement kind is chosen from its first character alone. Text starting
                    // with s or S, like the existence lookups here, runs through ExecuteScalar,
                    // and anything else, such as UPDATE or INSERT, runs through ExecuteNonQuery.
                    // An empty command makes Substring throw inside this try, which leads to a
                    // rollback and a false result.
                    if (sqlCommand.Substring(0, 1).ToLower() == "s")
                    {
                        // ExecuteScalar returns the first column of the first row, or null when
                        // the SELECT returns no rows, so non-null means a matching central row
                        // exists. A match whose selected column is NULL comes back as
                        // DBNull.Value, which is not null and still counts as found.
                        if (myCommand.ExecuteScalar() != null)
                        {
                            Rtn = 1;
                        }
                    }
                    else
                    {
                        // For UPDATE and INSERT, any positive count of affected rows counts as
                        // success. An UPDATE whose WHERE matches nothing returns 0 and leaves Rtn
                        // at 0, just like a failure does from the caller's point of view.
                        if (myCommand.ExecuteNonQuery() > 0)
                        {
                            Rtn = 1;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception from execution rolls back the transaction and reports false in
                    // both outputs, so the calling loop leaves its local row unflagged and the
                    // batch query can offer it again.
                    trans.Rollback();
                    HasRtnValue = false;
                    if (IsRecordLog)
                    {
                        // ex.ToString includes the exception type, message and stack trace, and it
                        // is written only when logging was requested for the current UpLoad call.
                        TxtLogs.Write("上传数据", "上传数据失败：" + ex.ToString());
                    }

                    return false;
                }

                // The commit happens even when nothing was found or changed. The difference
                // between "ran" and "produced a result" is carried only by HasRtnValue.
                trans.Commit();
                if (Rtn > 0)
                {
                    HasRtnValue = true;
                }
                else
                {
                    HasRtnValue = false;
                }
                return true;
            }
            finally
            {
                conn.Close();
                // ClearPool discards the pooled connections for this connection string. Every
                // statement therefore opens a fresh physical connection instead of reusing a
                // pooled one.
                SqlConnection.ClearPool(conn);
            }
        }

        private static SqlParameter Param(string name, object value)
        {
            return new SqlParameter(name, value ?? string.Empty);
        }

        /// <summary>
        /// Decides whether an upload may start, using the last order time read through the local
        /// CompaniesLog adapter. It returns true when no time is recorded, or when that time lies
        /// more than 60 seconds from now in either direction, and false otherwise. Example: a last
        /// order 30 seconds ago gives DateDiff 30, which is not above 60, so UpLoad logs and
        /// returns without sending anything.
        /// </summary>
        private bool IsUpLoad()
        {
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CompaniesLogTableAdapter adp = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CompaniesLogTableAdapter();
            System.Nullable<DateTime> DiningDateTime = adp.GetLastOrderTime();
            if (!DiningDateTime.HasValue)
            {
                // With no recorded order time the check is skipped and the upload goes ahead.
                return true;
            }
            // Compared against local machine time. Because DateDiff takes the absolute difference,
            // a stored time more than a minute in the future also lets the upload proceed.
            DateTime DDT = System.DateTime.Now;

            if (DateDiff(DDT, DiningDateTime.Value) > 60)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the absolute gap between two times in whole seconds, summed from the Days,
        /// Hours, Minutes and Seconds parts of the span, so fractions of a second are dropped.
        /// Example: a gap of 1 day, 2 hours, 3 minutes and 4.7 seconds gives 4 + 3*60 + 2*3600 +
        /// 86400 = 93784. An exception inside leaves the result at 0.
        /// </summary>
        private int DateDiff(DateTime DateTime1, DateTime DateTime2)
        {
            int secondNumber = 0;
            try
            {
                TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);
                TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
                TimeSpan ts = ts1.Subtract(ts2);
                // Duration makes the span non-negative, so the order of the two arguments does not
                // change the result.
                ts = ts.Duration();

                string tempDateDiff = ts.Days.ToString() + "天" + ts.Hours.ToString() + "小时" + ts.Minutes.ToString() + "分钟" + ts.Seconds.ToString() + "秒";

                secondNumber = ts.Seconds + ts.Minutes * 60 + ts.Hours * 60 * 60 + ts.Days * 60 * 60 * 24;

            }
            catch
            {
            }
            return secondNumber;
        }

        //设置上传branchinfo信息
        public void SetUpdataInfo(bool isIfUpdataBranchInfo)
        {
            // Lets a caller make the next UpLoad that passes the time check send the branch record
            // again, or stop it from being sent. UpLoad clears the flag itself once it has sent
            // the record.
            this.isUpdataBranchInfo = isIfUpdataBranchInfo;
        }

        /// <summary>
        /// 上传数据
        /// </summary>
        public void UpLoad(string sqlConn, bool isLog)
        {
            // The logging choice applies to every ExecuteCommand made during this call and stays
            // on the instance afterward.
            this.IsRecordLog = isLog;
            // When the time check fails, the call ends here and nothing is uploaded, branch info
            // included.
            if (!IsUpLoad())
            {
                if (IsRecordLog)
                {
                    TxtLogs.Write("上传数据", "无数据需要上传，或者获取最后一条点菜记录的时间出错");
                }
                return;
            }
            // DogId identifies this store centrally. It is the key for the BranchStores lookup and
            // the HotelId written on every Companies, Customers, ClubCards and saving-log row
            // inserted below. It also limits the card balance update to this store's cards.
            string DogId = MealEnvironment.DogId;
            string sqlCommand = string.Empty;

            //插入或更新上传分店信息
            if (isUpdataBranchInfo)
            {
                // Address and hotel phone always come from the local HotelBaseInfo row. Owner name
                // and owner phone come from HsHotelEnvironment.HotelBaseInfo on the update path
                // and from this row on the insert path.
                HotelBaseInfo baseInfo = new HotelBaseInfo();
                Obneza.HsHotelDAL.HotelBaseInfoDataSet.HotelBaseInfoRow HotelBaseinfo = baseInfo.GetHotelBaseInfo();
                sqlCommand = "SELECT id FROM dbo.BranchStores where DogId = @DogId";

                bool bolSelect;
                // The lookup result picks update or insert. If the SELECT throws, bolSelect comes
                // back false and an insert is tried.
                this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect, Param("@DogId", DogId));

                if (bolSelect)
                {
                    // An existing branch gets only owner, owner phone, address and hotel phone
                    // refreshed. Its number and name keep the values from the first insert.
                    sqlCommand = @"update dbo.BranchStores
                                       set 
                                        Owners  =  @Owners,
                                         TelPhone = @TelPhone,
                                        Address= @Address,
                                        HotelTel=@HotelTel
                                       where DogId = @DogId
                                        ";

                    this.ExecuteCommand(sqlCommand, sqlConn, out  bolSelect,
                        Param("@Owners", HsHotelEnvironment.HotelBaseInfo.Tencho),
                        Param("@TelPhone", HsHotelEnvironment.HotelBaseInfo.TenchoTel),
                        Param("@Address", HotelBaseinfo.Address),
                        Param("@HotelTel", HotelBaseinfo.Tel),
                        Param("@DogId", DogId));
                }
                else
                {
                    // A new branch is created with empty Spell and Note, NULL brand and area ids
                    // and IsOK '0'. The update above never touches these columns later.
                    sqlCommand
                    = @"INSERT dbo.BranchStores 
                                        (  No ,
                                              BranchName ,
                                              Spell ,
                                              Owners ,
                                              Address ,
                                              TelPhone ,
                                              Fax ,
                                              Email ,
                                              Note ,
                                              DogId ,
                                              OP_BrandOID ,
                                              CR_AreaOID ,
                                              IsOK ,
                                              HotelTel
                                        )
                                VALUES  ( @No,
                                          @BranchName,
                                          '',
                                          @Owners,
                                          @Address,
                                          @TelPhone,
                                           @Fax,
                                          @Email,
                                          '',
                                          @DogId,
                                          NULL ,
                                          NULL ,
                                          '0',
                                          @HotelTel
                                        )";
                    // Text fields that are null locally become empty strings through Param, so a
                    // new branch never has NULL in those columns.
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                        Param("@No", HotelBaseinfo.HotelNo),
                        Param("@BranchName", HotelBaseinfo.HotelName),
                        Param("@Owners", HotelBaseinfo.Tencho),
                        Param("@Address", HotelBaseinfo.Address),
                        Param("@TelPhone", HotelBaseinfo.TenchoTel),
                        Param("@Fax", HotelBaseinfo.Fax),
                        Param("@Email", HotelBaseinfo.EMail),
                        Param("@DogId", DogId),
                        Param("@HotelTel", HotelBaseinfo.Tel));
                }

                // Cleared whether or not the update or insert succeeded, so this instance does not
                // send the branch record again unless SetUpdataInfo sets the flag.
                isUpdataBranchInfo = false;
            }

            // The tables are handled in a fixed order. Companies, Customers, ClubCards and saving
            // logs each return right after processing if they had rows, so a later table in that
            // group is reached only on a call where every earlier one came back empty.
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CompaniesLogTableAdapter CompaniesLogTA = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CompaniesLogTableAdapter();
            // The adapter's query decides which local rows count as pending. This method only
            // flags the rows it managed to send, then saves those flags with Update.
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.CompaniesLogDataTable CompaniesLogTable = CompaniesLogTA.GetTop10CompaniesForUpLoad();
            if(CompaniesLogTable.Rows.Count>0)
            {
                 // Each company row is upserted by its id: a SELECT checks existence, then an
                 // UPDATE or INSERT follows. The id is always sent as text made by ToString.
                 foreach (Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.CompaniesLogRow row in CompaniesLogTable)
            {
                sqlCommand = "SELECT id FROM dbo.Companies where id = @Id";
                bool bolSelect;
                // bolSelect is reused. It first holds whether the company exists centrally, then
                // the UPDATE or INSERT overwrites it with whether rows were affected, and that
                // second value decides the uploaded flag below.
                this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect, Param("@Id", row.CompaniesId.ToString()));

                if (bolSelect)
                {
                    // The update rewrites name, spell, phone, fax, address and comment. The
                    // number, contract columns and HotelId keep the values from the first insert.
                    sqlCommand = @"update dbo.Companies 
                                        set 
                                          CompanyName = @CompanyName ,
                                          Spell = @Spell,
                                          Tel = @Tel ,
                                          Fax = @Fax,
                                          Address = @Address,
                                          Comment = @Comment
                                        where id = @Id"; 


                      this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                          Param("@CompanyName", row.CompanyName),
                          Param("@Spell", row.Spell),
                          Param("@Tel", row.Tel),
                          Param("@Fax", row.Fax),
                          Param("@Address", row.Address),
                          Param("@Comment", row.Comment),
                          Param("@Id", row.CompaniesId.ToString()));
                }
                else
                {
                    // New companies keep the local id, so later lookups by that id find them.
                    // HasContract is stored as 0 and ContractId as NULL.
                    sqlCommand
                    = @"INSERT dbo.Companies 
                                        ( Id ,
                                          No ,
                                          CompanyName ,
                                          Spell ,
                                          Tel ,
                                          Fax ,
                                          Address ,
                                          HasContract ,
                                          ContractId ,
                                          Comment,
                                          HotelId
                                        )
                                VALUES  ( @Id,
                                          @No,
                                          @CompanyName,
                                          @Spell,
                                          @Tel,
                                          @Fax,
                                          @Address,
                                          0 ,
                                          NULL ,
                                          @Comment ,
                                          @HotelId
                                        )";


                    // HotelId takes DogId, which ties the new company to this store centrally.
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                        Param("@Id", row.CompaniesId.ToString()),
                        Param("@No", row.No),
                        Param("@CompanyName", row.CompanyName),
                        Param("@Spell", row.Spell),
                        Param("@Tel", row.Tel),
                        Param("@Fax", row.Fax),
                        Param("@Address", row.Address),
                        Param("@Comment", row.Comment),
                        Param("@HotelId", DogId));
                }

                // Only a write that affected rows marks the local row. A failed write, or one that
                // changed nothing, leaves the row unflagged when the table is saved below.
                if (bolSelect)
                {
                    row.IsUploaded = true;
                }

            }
                 // Writes the changed IsUploaded flags back to the local database and ends this
                 // call, so customers and the later tables wait for the next call.
                 CompaniesLogTA.Update(CompaniesLogTable);
                 return;
            }
       

            ///////CustomersLog
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CustomersLogTableAdapter CustomersLogTA = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CustomersLogTableAdapter();
            // Reached only when no company rows were pending.
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.CustomersLogDataTable CustomersLogTable = CustomersLogTA.GetTop10CustomeresForUpLoad();
            if (CustomersLogTable.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.CustomersLogRow row in CustomersLogTable)
                {
                    // The existence check runs before the null mapping below, and its result in
                    // bolSelect picks UPDATE or INSERT.
                    sqlCommand = "SELECT id FROM dbo.Customers where id = @Id";
                    bool bolSelect;
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect, Param("@Id", row.CustomersId.ToString()));
                    object companyid;
                    // A missing company becomes DBNull.Value so the central column stores NULL.
                    // Param passes DBNull.Value unchanged.
                    if (row.IsCompanyIdNull())
                    {
                        companyid = DBNull.Value;
                    }
                    else
                    {
                        companyid = row.CompanyId.ToString();
                    }

                    object customertypeid;

                    // A missing customer type gets a fixed default id rather than NULL, unlike
                    // company and rank.
                    if (row.IsCustomerTypeIdNull())
                    {
                        customertypeid = "7";//未知类型
                    }
                    else
                    {
                        customertypeid = row.CustomerTypeId.ToString();
                    }

                    object customerrankid;

                    if (row.IsCustomerRankIdNull())
                    {
                        customerrankid = DBNull.Value;//未知类型
                    }
                    else
                    {
                        customerrankid = row.CustomerRankId.ToString();
                    }

                    // A missing Favourites value is sent as an empty string, not NULL.
                    string Favourites;
                    if (row.IsFavouritesNull())
                    {
                        Favourites = "";
                    }
                    else
                    {
                        Favourites = row.Favourites;
                    }

                    string Taboo;
                    if (row.IsFavouritesNull())
                    {
                        Taboo = "";
                    }
                    else
                    {
                        Taboo = row.Taboo;
                    }
       


                    if (bolSelect)
                    {
                        // The update refreshes name, classification, contact, preference, ID
                        // number and comment fields. No, IDTypeId, the contract columns,
                        // EnableTick and IsInActive keep the values from the insert.
                        sqlCommand = @"update dbo.Customers
                                        set 
                                          CustomerName = @CustomerName ,
                                          Spell = @Spell ,
                                          CustomerTypeId  = @CustomerTypeId ,
                                          CustomerRankId  = @CustomerRankId ,
                                          CompanyId  = @CompanyId ,
                                          Sex  = @Sex ,
                                          Mobile  = @Mobile ,
                                          PHS  = @PHS ,
                                          Telephone  = @Telephone ,
                                          OtherTel  = @OtherTel ,
                                          Favourites  = @Favourites ,
                                          Taboo  = @Taboo ,
                                          IDNo  = @IDNo ,
                                          Comment  = @Comment
                                          where id = @Id";


                        // The optional ids go out as the DBNull-or-text objects built above. The
                        // remaining string fields go through Param, which turns null into an empty
                        // string.
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@CustomerName", row.CustomerName),
                            Param("@Spell", row.Spell),
                            Param("@CustomerTypeId", customertypeid),
                            Param("@CustomerRankId", customerrankid),
                            Param("@CompanyId", companyid),
                            Param("@Sex", row.Sex),
                            Param("@Mobile", row.Mobile),
                            Param("@PHS", row.PHS),
                            Param("@Telephone", row.Telephone),
                            Param("@OtherTel", row.OtherTel),
                            Param("@Favourites", Favourites),
                            Param("@Taboo", Taboo),
                            Param("@IDNo", row.IDNo),
                            Param("@Comment", row.Comment),
                            Param("@Id", row.CustomersId.ToString()));
                    }
                    else
                    {
                        // A new customer gets fixed values of HasContract '0', ContractId NULL,
                        // EnableTick 0, IDTypeId 1 and IsInActive 0, with HotelId set to DogId.
                        sqlCommand
              = @"INSERT dbo.Customers
                                        ( Id ,
                                          No ,
                                          CustomerName ,
                                          Spell ,
                                          CustomerTypeId ,
                                          CustomerRankId ,
                                          CompanyId ,
                                          Sex ,
                                          Mobile ,
                                          PHS ,
                                          Telephone ,
                                          OtherTel ,
                                          Favourites ,
                                          Taboo ,
                                          HasContract ,
                                          ContractId ,
                                          EnableTick ,
                                          IDTypeId ,
                                          IDNo ,
                                          IsInActive ,
                                          Comment ,HotelId
                                        )
                                VALUES  ( @Id,
                                          @No,
                                          @CustomerName,
                                          @Spell,
                                          @CustomerTypeId,
                                          @CustomerRankId,
                                          @CompanyId,
                                          @Sex,
                                          @Mobile,
                                          @PHS,
                                          @Telephone,
                                          @OtherTel,
                                          @Favourites,
                                          @Taboo,
                                          '0',
                                          NULL ,
                                          0 ,
                                          1 ,
                                          @IDNo,
                                          0,
                                          @Comment,
                                          @HotelId
                                        )";


                        // The insert sends the same field values as the update, plus the id, the
                        // number and DogId as HotelId.
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@Id", row.CustomersId.ToString()),
                            Param("@No", row.No),
                            Param("@CustomerName", row.CustomerName),
                            Param("@Spell", row.Spell),
                            Param("@CustomerTypeId", customertypeid),
                            Param("@CustomerRankId", customerrankid),
                            Param("@CompanyId", companyid),
                            Param("@Sex", row.Sex),
                            Param("@Mobile", row.Mobile),
                            Param("@PHS", row.PHS),
                            Param("@Telephone", row.Telephone),
                            Param("@OtherTel", row.OtherTel),
                            Param("@Favourites", Favourites),
                            Param("@Taboo", Taboo),
                            Param("@IDNo", row.IDNo),
                            Param("@Comment", row.Comment),
                            Param("@HotelId", DogId));
                    }
                    // Same rule as for companies: the row is flagged only when the UPDATE or
                    // INSERT affected rows.
                    if(bolSelect)
                    {
                       row.IsUploaded = true;
                    }
                }
                // Saves the flags and ends the call. Club cards and the later tables run only on a
                // call with no pending customers.
                CustomersLogTA.Update(CustomersLogTable); 
                return;
            }
       
           
            // Reached only when neither companies nor customers had pending rows.
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.ClubCardsLogTableAdapter ClubCardsLogTA = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.ClubCardsLogTableAdapter();
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.ClubCardsLogDataTable ClubCardsLogTable = ClubCardsLogTA.GetTop10CardForUpLoad();
            if (ClubCardsLogTable.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.ClubCardsLogRow row in ClubCardsLogTable)
                {
                    // A card without an owner sends NULL for OwnerId. Any other owner id is sent
                    // as text.
                    object ownerid;
                    if (row.IsOwnerIdNull())
                    {
                        ownerid = DBNull.Value;
                    }
                    else
                    {
                        ownerid = row.OwnerId.ToString();
                    }

                    // IsSaving and IsScore become the literal text 1 or 0, which is joined
                    // straight into the SQL below instead of being passed as a parameter. Only
                    // these two fixed strings ever reach the SQL text this way.
                    string isuse;
                    if (row.IsSaving)
                    {
                        isuse = "1";
                    }
                    else
                    {
                        isuse = "0";
                    }

                    string isScore;
                    if (row.IsScore)
                    {
                        isScore = "1";
                    }
                    else
                    {
                        isScore = "0";
                    }
                    sqlCommand = "SELECT id FROM dbo.ClubCards where id = @Id";
                    bool bolSelect;
                    // The card lookup runs after the value mapping and uses the card id as text.
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect, Param("@Id", row.ClubCardsId.ToString()));

                    if (bolSelect)
                    {
                        // An existing card is rewritten with the local type, owner, password,
                        // flags, dates, status, amounts and score. The central card ends up
                        // holding exactly what the local row holds for these columns.
                        sqlCommand = @"update dbo.ClubCards
                                       set
                                        
                                          ClubCardTypeId  = @ClubCardTypeId ,
                                          OwnerId  = @OwnerId ,
                                          Password  = @Password ,
                                          IsScore  = " + isScore + @" ,
                                          IsSaving  = " + isuse + @" ,
                                          ValidDate  = @ValidDate ,
                                          Status  = @Status ,
                                          Balance  = @Balance ,
                                          OpenAmount  = @OpenAmount ,
                                          OpenPayAmount  = @OpenPayAmount ,
                                          ReleaseDatetime  = @ReleaseDatetime ,
                                          ReleaseAddress  = @ReleaseAddress ,
                                          ReleaseReason  = @ReleaseReason ,
                                          Score  = @Score
                                       where id = @Id
                                        ";

                        // Dates and amounts are passed as strings made by ToString, so SQL Server
                        // has to convert them from the current culture's text format into the
                        // column types.
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@ClubCardTypeId", row.ClubCardTypeId.ToString()),
                            Param("@OwnerId", ownerid),
                            Param("@Password", row.Password),
                            Param("@ValidDate", row.ValidDate.ToString()),
                            Param("@Status", row.Status),
                            Param("@Balance", row.Balance.ToString()),
                            Param("@OpenAmount", row.OpenAmount.ToString()),
                            Param("@OpenPayAmount", row.OpenPayAmount.ToString()),
                            Param("@ReleaseDatetime", row.ReleaseDatetime.ToString()),
                            Param("@ReleaseAddress", row.ReleaseAddress.ToString()),
                            Param("@ReleaseReason", row.ReleaseReason.ToString()),
                            Param("@Score", row.Score.ToString()),
                            Param("@Id", row.ClubCardsId.ToString()));
                    }
                    else
                    {
                        // New cards get EnableOverdraft 0 and LineOfCredit 0, and the update above
                        // never changes either column.
                        sqlCommand = @"INSERT dbo.ClubCards
                                        ( Id ,
                                          ClubCardTypeId ,
                                          No ,
                                          OwnerId ,
                                          Password ,
                                          IsScore ,
                                          IsSaving ,
                                          EnableOverdraft ,
                                          LineOfCredit ,
                                          OpenAmount ,
                                          OpenPayAmount ,
                                          ReleaseDatetime ,
                                          ReleaseAddress ,
                                          ReleaseReason ,
                                          ValidDate ,
                                          Status ,
                                          Balance ,
                                          Score,HotelId
                                        )
                                VALUES  ( @Id,
                                          @ClubCardTypeId,
                                          @No,
                                          @OwnerId,
                                          @Password,
                                          " + isScore + @",
                                          " + isuse + @",
                                          0,
                                          0,
                                          @OpenAmount,
                                          @OpenPayAmount,
                                          @ReleaseDatetime,
                                          @ReleaseAddress,
                                          @ReleaseReason,
                                          @ValidDate,
                                          @Status,
                                          @Balance,
                                          @Score,
                                          @HotelId
                                        )";

                        // The insert binds its values by name, so the order here need not follow
                        // the column list. HotelId is set to DogId.
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@Id", row.ClubCardsId.ToString()),
                            Param("@ClubCardTypeId", row.ClubCardTypeId.ToString()),
                            Param("@No", row.No),
                            Param("@OwnerId", ownerid),
                            Param("@Password", row.Password),
                            Param("@OpenAmount", row.OpenAmount.ToString()),
                            Param("@OpenPayAmount", row.OpenPayAmount.ToString()),
                            Param("@ReleaseDatetime", row.ReleaseDatetime.ToString()),
                            Param("@ReleaseAddress", row.ReleaseAddress),
                            Param("@ReleaseReason", row.ReleaseReason),
                            Param("@ValidDate", row.ValidDate.ToString()),
                            Param("@Status", row.Status),
                            Param("@Balance", row.Balance.ToString()),
                            Param("@Score", row.Score.ToString()),
                            Param("@HotelId", DogId));
                    }

                    // The flag is set only when the card write affected rows.
                    if (bolSelect)
                    {
                        row.IsUploaded = true;
                    }
                }

                // Saves the flags and ends the call. Saving logs run only when no card rows were
                // pending.
                ClubCardsLogTA.Update(ClubCardsLogTable);
                return;
            }
         
           
            // Reached only when companies, customers and cards all had no pending rows.
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CRM_ClubCardSavingLogsTableAdapter CRM_ClubCardSavingLogsTA = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CRM_ClubCardSavingLogsTableAdapter();
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.CRM_ClubCardSavingLogsDataTable CRM_ClubCardSavingLogsTable = CRM_ClubCardSavingLogsTA.GetTop10CRM_ClubCardSavingLogs();
            if (CRM_ClubCardSavingLogsTable.Rows.Count > 0)
            {
                // Saving logs are only ever inserted centrally. A log that already exists there is
                // never updated.
                foreach (Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.CRM_ClubCardSavingLogsRow row in CRM_ClubCardSavingLogsTable)
                {
                    sqlCommand = "SELECT id FROM dbo.CRM_ClubCardSavingLogs where id = @Id";
                    bool bolSelect;
                    // When the log id already exists centrally, bolSelect stays true. Both the
                    // card balance update and the insert are then skipped, and the row is only
                    // flagged as uploaded.
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect, Param("@Id", row.Id.ToString()));

                    if (!bolSelect)
                    {
                        // Each nullable field below follows the same pattern: DBNull.Value when
                        // the local value is null, otherwise the value, some of them as text. This
                        // way the central log stores NULL instead of the empty string that Param
                        // would make from null.
                        object customerid;

                        if (!row.IsCustomerIdNull())
                        {
                            customerid = row.CustomerId.ToString();
                        }
                        else
                        {
                            customerid = DBNull.Value;
                        }

                        object issadjustmentid;

                        if (row.IsSavingAdjustmentIdNull())
                        {
                            issadjustmentid = DBNull.Value;
                        }
                        else
                        {
                            issadjustmentid = row.SavingAdjustmentId;
                        }

                        object payamount;

                        if (row.IsPayAmountNull())
                        {
                            payamount = DBNull.Value;
                        }
                        else
                        {
                            payamount = row.PayAmount;
                        }

                        object saveValue;
                        if (row.IsSaveValueNull())
                        {
                            saveValue = DBNull.Value;
                        }
                        else
                        {
                            saveValue = row.SaveValue;
                        }

                        object discountid;
                        if (row.IsDiscountReasonIdNull())
                        {
                            discountid = DBNull.Value;
                        }
                        else
                        {
                            discountid = row.DiscountReasonId;
                        }

                        object businesstype;
                        if (row.IsBusinessTypeNull())
                        {
                            businesstype = DBNull.Value;
                        }
                        else
                        {
                            businesstype = row.BusinessType;
                        }

                        object consumeno;
                        if (row.IsConsumeNoNull())
                        {
                            consumeno = DBNull.Value;
                        }
                        else
                        {
                            consumeno = row.ConsumeNo;
                        }

                        object comment;
                        if (row.IsCommentNull())
                        {
                            comment = DBNull.Value;
                        }
                        else
                        {
                            comment = row.Comment;
                        }

                        // IsReversed becomes a literal 1 or 0 joined into the INSERT text, the
                        // same way IsScore and IsSaving are for cards.
                        string isReversed;
                        if (row.IsReversed)
                        {
                            isReversed = "1";
                        }
                        else
                        {
                            isReversed = "0";
                        }
                        object ReverseReason;
                        if (row.IsReverseReasonNull())
                        {
                            ReverseReason = DBNull.Value;
                        }
                        else
                        {
                            ReverseReason = row.ReverseReason;
                        }

                        object PaymentMethodId;
                        if (row.IsPaymentMethodIdNull())
                        {
                            PaymentMethodId = DBNull.Value;
                        }
                        else
                        {
                            PaymentMethodId = row.PaymentMethodId.ToString();
                        }
                        object BusinessDate;
                        if (row.IsBusinessDateNull())
                        {
                            BusinessDate = DBNull.Value;
                        }
                        else
                        {
                            BusinessDate = row.BusinessDate.ToString();
                        }

                        object BusinessHourId;
                        if (row.IsBusinessHourIdNull())
                        {
                            BusinessHourId = DBNull.Value;
                        }
                        else
                        {
                            BusinessHourId = row.BusinessHourId;
                        }

                        object AchievementId;
                        if (row.IsAchievementIdNull())
                        {
                            AchievementId = DBNull.Value;
                        }
                        else
                        {
                            AchievementId = row.AchievementId.ToString();
                        }
                        //更新会员卡信息
                        sqlCommand = @"update dbo.ClubCards
                                       set
                                        Balance  =   @Balance
                                       where No = @ClubCardNo
                                        and HotelId = @HotelId
                                        ";

                        // Sets the card's central balance to the balance recorded on this log,
                        // matched by card number and this store's HotelId rather than by card id.
                        // The bolSelect from this update is overwritten by the insert that
                        // follows, so only the insert decides the uploaded flag.
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@Balance", row.Balance),
                            Param("@ClubCardNo", row.ClubCardNo),
                            Param("@HotelId", DogId));

                        // The central log is stored with fixed values of HotelNo '0', IsUploaded
                        // 0, UploadDatetime NULL and IsUpdate 0. HotelId carries DogId.
                        sqlCommand
              = @"INSERT dbo.CRM_ClubCardSavingLogs 
                                        ( Id
                                           ,No
                                           ,ClubCardNo
                                           ,CustomerId
                                           ,OccurDateTime
                                           ,SavingAdjustmentId
                                           ,AdjustmentValue
                                           ,Balance
                                           ,PayAmount
                                           ,SaveValue
                                           ,DiscountReasonId
                                           ,BusinessType
                                           ,ConsumeNo
                                           ,OperatorId
                                           ,Comment
                                           ,IsReversed
                                           ,ReverseReason
                                           ,HotelNo
                                           ,IsUploaded
                                           ,UploadDatetime
                                           ,IsUpdate
                                           ,PaymentMethodId
                                           ,BusinessDate
                                           ,BusinessHourId
                                           ,AchievementId,HotelId
                                        )
                                VALUES  ( @Id,
                                          @No,
                                          @ClubCardNo,
                                          @CustomerId,
                                          @OccurDateTime,
                                          @SavingAdjustmentId,
                                          @AdjustmentValue,
                                          @Balance,
                                          @PayAmount,
                                          @SaveValue,
                                          @DiscountReasonId,
                                          @BusinessType,
                                          @ConsumeNo,
                                          @OperatorId,
                                          @Comment,
                                          " + isReversed + @",
                                          @ReverseReason,
                                          '0',
                                          0 ,
                                          NULL ,
                                          0 ,
                                          @PaymentMethodId,
                                          @BusinessDate,
                                          @BusinessHourId,
                                          @AchievementId,
                                          @HotelId
                                        )";



                        // OccurDateTime and OperatorId go out as text. AdjustmentValue and Balance
                        // are passed with their own types, and the optional fields use the objects
                        // built above.
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@Id", row.Id.ToString()),
                            Param("@No", row.No),
                            Param("@ClubCardNo", row.ClubCardNo),
                            Param("@CustomerId", customerid),
                            Param("@OccurDateTime", row.OccurDateTime.ToString()),
                            Param("@SavingAdjustmentId", issadjustmentid),
                            Param("@AdjustmentValue", row.AdjustmentValue),
                            Param("@Balance", row.Balance),
                            Param("@PayAmount", payamount),
                            Param("@SaveValue", saveValue),
                            Param("@DiscountReasonId", discountid),
                            Param("@BusinessType", businesstype),
                            Param("@ConsumeNo", consumeno),
                            Param("@OperatorId", row.OperatorId.ToString()),
                            Param("@Comment", comment),
                            Param("@ReverseReason", ReverseReason),
                            Param("@PaymentMethodId", PaymentMethodId),
                            Param("@BusinessDate", BusinessDate),
                            Param("@BusinessHourId", BusinessHourId),
                            Param("@AchievementId", AchievementId),
                            Param("@HotelId", DogId));
                    }
                    // A saving log is flagged either because it already existed centrally or
                    // because the insert affected rows.
                    if (bolSelect)
                    {
                        row.IsUploaded = true;
                    }
                }
                // Saves the flags and ends the call. The collection tables below run only when
                // none of the four log tables had pending rows.
                CRM_ClubCardSavingLogsTA.Update(CRM_ClubCardSavingLogsTable); 
                return;
            }

            // From here on each collection table is handled in turn with no early return, so a
            // single call can upload all four.
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.SundryCollectionTableAdapter SundryCollectionTA = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.SundryCollectionTableAdapter();
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.SundryCollectionDataTable SundryCollectionTable = SundryCollectionTA.GetTop10SundryCollection();
            if (SundryCollectionTable.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.SundryCollectionRow row in SundryCollectionTable)
                {
                    // Sundry rows have no single id. Their key is HotelNo, BusinessDate,
                    // BusinessHourName and SundryName together, and all four must match for the
                    // update path.
                    sqlCommand = "SELECT SundryName FROM dbo.SundryCollection" +  " where HotelNo = @HotelNo"
                        + " and BusinessDate = @BusinessDate"
                        + " and BusinessHourName = @BusinessHourName"
                        + " and SundryName = @SundryName ";
                    bool bolSelect;
                    // BusinessDate is sent as text, so matching depends on SQL Server converting
                    // it back to the stored column's type.
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                        Param("@HotelNo", row.HotelNo),
                        Param("@BusinessDate", row.BusinessDate.ToString()),
                        Param("@BusinessHourName", row.BusinessHourName),
                        Param("@SundryName", row.SundryName));

                    if (bolSelect)
                    {
                        // Only Amount is replaced and the key columns stay as they are. The space
                        // after @Amount keeps it apart from the appended where clause.
                        sqlCommand = @"update dbo.SundryCollection
                                       set
                                            Amount = @Amount " + "where HotelNo = @HotelNo"
                        + " and BusinessDate = @BusinessDate"
                        + " and BusinessHourName = @BusinessHourName"
                        + " and SundryName = @SundryName ";
                    

                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@Amount", row.Amount),
                            Param("@HotelNo", row.HotelNo),
                            Param("@BusinessDate", row.BusinessDate.ToString()),
                            Param("@BusinessHourName", row.BusinessHourName),
                            Param("@SundryName", row.SundryName));
                    }
                    else
                    {
                        // New rows are stored with UpLoad 0 centrally. The local copy's flag is
                        // set separately below.
                        sqlCommand = @"INSERT dbo.SundryCollection
                                                       (HotelNo
                                                       ,BusinessDate
                                                       ,BusinessHourName
                                                       ,SundryName
                                                       ,Amount
                                                       ,UpLoad)
                                                 VALUES  ( @HotelNo,
                                          @BusinessDate,
                                          @BusinessHourName,
                                          @SundryName,
                                          @Amount,
                                          0)";
                        // The insert uses the same four key values as the lookup, so a later
                        // lookup finds this row.
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@HotelNo", row.HotelNo),
                            Param("@BusinessDate", row.BusinessDate.ToString()),
                            Param("@BusinessHourName", row.BusinessHourName),
                            Param("@SundryName", row.SundryName),
                            Param("@Amount", row.Amount));
                    }

                    // Collection rows are marked through their UpLoad column rather than
                    // IsUploaded, under the same rule that the write must have affected rows.
                    if (bolSelect)
                    {
                        row.UpLoad = true;
                    }
                }
                // Saves the flags and moves on to the next table instead of returning.
                SundryCollectionTA.Update(SundryCollectionTable);
            }

            #region FoodSaleCollection
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.FoodSaleCollectionTableAdapter FoodSaleCollectionTA = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.FoodSaleCollectionTableAdapter();
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.FoodSaleCollectionDataTable FoodSaleCollectionTable = FoodSaleCollectionTA.GetTop10FoodSaleCollection();
            if (FoodSaleCollectionTable.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.FoodSaleCollectionRow row in FoodSaleCollectionTable)
                {
                    // Food rows are keyed by five columns: store, date, hour name, food type name
                    // and food name. All five must match for the update path.
                    sqlCommand = "SELECT FoodName FROM dbo.FoodSaleCollection" + " where HotelNo = @HotelNo"
                        + " and BusinessDate = @BusinessDate"
                        + " and BusinessHourName = @BusinessHourName"
                        + " and FoodtpyeName = @FoodtpyeName"
                        + " and FoodName = @FoodName ";
                    bool bolSelect;
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                        Param("@HotelNo", row.HotelNo),
                        Param("@BusinessDate", row.BusinessDate.ToString()),
                        Param("@BusinessHourName", row.BusinessHourName),
                        Param("@FoodtpyeName", row.FoodtpyeName),
                        Param("@FoodName", row.FoodName));

                    if (bolSelect)
                    {
                        // Amount, RealAmount and Quantity are replaced. The explicit line break
                        // and spaces before where keep the joined pieces from running together.
                        sqlCommand = @"update dbo.FoodSaleCollection
                                       set
                                            Amount = @Amount" +
                          @" ,
                                            RealAmount = @RealAmount,
                                            Quantity  = @Quantity"
                               + "\r\n                                       where HotelNo = @HotelNo"
                        + " and BusinessDate = @BusinessDate"
                        + " and BusinessHourName = @BusinessHourName"
                        + " and FoodtpyeName = @FoodtpyeName"
                        + " and FoodName = @FoodName ";

                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@Amount", row.Amount),
                            Param("@RealAmount", row.RealAmount),
                            Param("@Quantity", row.Quantity),
                            Param("@HotelNo", row.HotelNo),
                            Param("@BusinessDate", row.BusinessDate.ToString()),
                            Param("@BusinessHourName", row.BusinessHourName),
                            Param("@FoodtpyeName", row.FoodtpyeName),
                            Param("@FoodName", row.FoodName));
                    }
                    else
                    {
                        // The column order here differs from the key order in the lookup, but
                        // values are bound by parameter name, so that does not matter.
                        sqlCommand = @"INSERT dbo.FoodSaleCollection
                                                       (HotelNo
                                                          ,FoodtpyeName
                                                          ,FoodName
                                                          ,BusinessHourName
                                                          ,BusinessDate
                                                          ,Quantity
                                                          ,Amount
                                                          ,RealAmount
                                                          ,UpLoad)
                                                 VALUES  ( @HotelNo,
                                          @FoodtpyeName,
                                          @FoodName,
                                          @BusinessHourName,
                                          @BusinessDate,
                                          @Quantity,
                                          @Amount,
                                          @RealAmount,
                                          0
                                        )";
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@HotelNo", row.HotelNo),
                            Param("@FoodtpyeName", row.FoodtpyeName),
                            Param("@FoodName", row.FoodName),
                            Param("@BusinessHourName", row.BusinessHourName),
                            Param("@BusinessDate", row.BusinessDate.ToString()),
                            Param("@Quantity", row.Quantity),
                            Param("@Amount", row.Amount),
                            Param("@RealAmount", row.RealAmount));
                    }

                    if (bolSelect)
                    {
                        row.UpLoad = true;
                    }
                }
                // Saves the food flags and goes on to payments.
                FoodSaleCollectionTA.Update(FoodSaleCollectionTable); 
            }

            #endregion
        

            #region PaymentCollection
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.PaymentCollectionTableAdapter PaymentCollectionTA = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.PaymentCollectionTableAdapter();
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.PaymentCollectionDataTable PaymentCollectionTable = PaymentCollectionTA.GetTop10PaymentCollection();
            if (PaymentCollectionTable.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.PaymentCollectionRow row in PaymentCollectionTable)
                {
                    // Payment rows are keyed by store, date, hour name and payment name.
                    sqlCommand = "SELECT PaymentName FROM dbo.PaymentCollection" + " where HotelNo = @HotelNo"
                        + " and BusinessDate = @BusinessDate"
                        + " and BusinessHourName = @BusinessHourName"
                        + " and PaymentName = @PaymentName ";
                    bool bolSelect;
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                        Param("@HotelNo", row.HotelNo),
                        Param("@BusinessDate", row.BusinessDate.ToString()),
                        Param("@BusinessHourName", row.BusinessHourName),
                        Param("@PaymentName", row.PaymentName));

                    if (bolSelect)
                    {
                        // Only Amount changes. The space after @Amount separates it from the
                        // appended where clause.
                        sqlCommand = @"update dbo.PaymentCollection
                                       set
                                            Amount = @Amount " + "where HotelNo = @HotelNo"
                        + " and BusinessDate = @BusinessDate"
                        + " and BusinessHourName = @BusinessHourName"
                        + " and PaymentName = @PaymentName ";


                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@Amount", row.Amount),
                            Param("@HotelNo", row.HotelNo),
                            Param("@BusinessDate", row.BusinessDate.ToString()),
                            Param("@BusinessHourName", row.BusinessHourName),
                            Param("@PaymentName", row.PaymentName));
                    }
                    else
                    {
                        sqlCommand = @"INSERT dbo.PaymentCollection
                                                       (HotelNo
                                                       ,BusinessDate
                                                       ,BusinessHourName
                                                       ,PaymentName
                                                       ,Amount
                                                       ,UpLoad)
                                                 VALUES  ( @HotelNo,
                                          @BusinessDate,
                                          @BusinessHourName,
                                          @PaymentName,
                                          @Amount,
                                          0
                                        )";
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@HotelNo", row.HotelNo),
                            Param("@BusinessDate", row.BusinessDate.ToString()),
                            Param("@BusinessHourName", row.BusinessHourName),
                            Param("@PaymentName", row.PaymentName),
                            Param("@Amount", row.Amount));
                    }

                    if (bolSelect)
                    {
                        row.UpLoad = true;
                    }
                }
                // Saves the payment flags and goes on to customer consumption.
                PaymentCollectionTA.Update(PaymentCollectionTable);
            }

            #endregion


            #region CustomerConsumeCollection
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CustomerConsumeCollectionTableAdapter CustomerConsumeCollection = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.CustomerConsumeCollectionTableAdapter();
            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.CustomerConsumeCollectionDataTable CustomerConsumeCollectionTable = CustomerConsumeCollection.GetTop10CustomerConsumeCollection();
            if (CustomerConsumeCollectionTable.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.UploadCRMForYDL.CustomerConsumeCollectionRow row in CustomerConsumeCollectionTable)
                {
                    // Company, customer and card number are optional on a bill. Each becomes
                    // DBNull.Value when missing, so the central row stores NULL for it.
                    object retComId;
                    object retCusId;
                    object retCardNo;
                    if (row.IsCompanyIdNull())
                    {
                        retComId = DBNull.Value;
                    }
                    else
                    {
                        retComId = row.CompanyId.ToString();
                    }

                    if (row.IsCustomerIdNull())
                    {
                        retCusId = DBNull.Value;
                    }
                    else
                    {
                        retCusId = row.CustomerId.ToString();
                    }

                    if (row.IsCardNoNull())
                    {
                        retCardNo = DBNull.Value;
                    }
                    else
                    {
                        retCardNo = row.CardNo;
                    }

                 


                    // The lookup compares the central BillId column with the bill id, which the
                    // insert below writes into BillId.
                    sqlCommand = "SELECT BillId FROM dbo.CustomerConsumeCollection where BillId = @BillId";
                    bool bolSelect;
                    // The bill id is sent as text. An existing bill is updated in place, so
                    // sending a bill again replaces its values rather than adding a second row.
                    this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect, Param("@BillId", row.BillId.ToString()));

                    if (bolSelect)
                    {
                        // HotelNO is not in the update list, so a bill keeps the store it was
                        // first inserted with.
                        sqlCommand = @"update dbo.CustomerConsumeCollection
                                       set
                                          CompanyId  = @CompanyId ,
                                          CustomerId  = @CustomerId ,
                                          CardNo  = @CardNo ,
                                          Businessdate  = @Businessdate ,
                                          PayTime  = @PayTime ,
                                          Amount  = @Amount"
                                               +"\r\n                                       where BillId = @BillId" + @"
                                        ";

                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@CompanyId", retComId),
                            Param("@CustomerId", retCusId),
                            Param("@CardNo", retCardNo),
                            Param("@Businessdate", row.Businessdate.ToString()),
                            Param("@PayTime", row.PayTime.ToString()),
                            Param("@Amount", row.Amount),
                            Param("@BillId", row.BillId.ToString()));
                    }
                    else
                    {
                        // New bills are stored with UpLoad 0 centrally.
                        sqlCommand = @"INSERT dbo.CustomerConsumeCollection
                                        ( BillId
                                          ,HotelNO
                                          ,CompanyId
                                          ,CustomerId
                                          ,CardNo
                                          ,Businessdate
                                          ,PayTime
                                          ,Amount
                                          ,UpLoad
                                        )
                                VALUES  ( @BillId,
                                          @HotelNO,
                                          @CompanyId,
                                          @CustomerId,
                                          @CardNo,
                                          @Businessdate,
                                          @PayTime,
                                          @Amount,
                                          0)";
                        this.ExecuteCommand(sqlCommand, sqlConn, out bolSelect,
                            Param("@BillId", row.BillId.ToString()),
                            Param("@HotelNO", row.HotelNO),
                            Param("@CompanyId", retComId),
                            Param("@CustomerId", retCusId),
                            Param("@CardNo", retCardNo),
                            Param("@Businessdate", row.Businessdate.ToString()),
                            Param("@PayTime", row.PayTime.ToString()),
                            Param("@Amount", row.Amount));
                    }

                    // The bill is flagged only when its write affected rows.
                    if (bolSelect)
                    {
                        row.UpLoad = true;
                    }
                }
                // This is the last table, and the method ends after its flags are saved.
                CustomerConsumeCollection.Update(CustomerConsumeCollectionTable); 
            
            }

            #endregion
        }

        /// <summary>
        /// Asks the local database, through the adapter's Meal_CreateUpLoadData command, to build
        /// upload data for one business day, after dropping the time of day. Any exception is
        /// swallowed, so the caller cannot tell whether the data was built.
        /// </summary>
        public void CreateUpLoadData(DateTime businessdate)
        {


            Obneza.HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.SundryCollectionTableAdapter SundryCollectionTA = new HsHotelDAL.MealDAL.UploadCRMForYDLTableAdapters.SundryCollectionTableAdapter();
            try
            {

                // Formatting as yyyy-MM-dd and appending 00:00:00 moves any time to midnight of
                // the same day. For example, a value at 18:45:10 becomes 00:00:00 on that date
                // before it is passed on.
                SundryCollectionTA.Meal_CreateUpLoadData(Convert.ToDateTime(businessdate.ToString("yyyy-MM-dd") + " 00:00:00"));
            }
            catch { }
        }
    }
}
