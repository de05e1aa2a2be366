// Stand-in for the vendor's Validation web service (zenreZa.ValidationServiceSoap, Service1.asmx),
// which can't be had here. It answers, on https://127.0.0.1:<port>/, the SOAP operations that the
// client code calls: the SQL the client sends runs on a SQLite database that the caller fills (the
// real service runs it on its Access database; Access date literals are turned into SQLite's), the
// product structure is read from that database's PRODUCT, MODULE and ZIP tables (or views), and the
// file operations look into a local folder.
// usage: ValidationServiceStandIn.exe <port> <database.db3> <files root>
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace StandIns
{
    static class ValidationServiceStandIn
    {
        static string s_db;
        static string s_files;
        static SoapHost s_host;

        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: ValidationServiceStandIn.exe <port> <database.db3> <files root>");
                return 2;
            }
            s_db = args[1];
            s_files = args[2];
            SoapHost h = s_host = new SoapHost(int.Parse(args[0]), "http://www.garvinix.com/");

            h.Add("TestConnection", r => h.Reply("TestConnectionResponse", h.Reply("TestConnectionResult", "true")));

            // SQL sent by the client, run as it is.
            h.Add("executeQueryDs", r => h.Reply("executeQueryDsResponse", DataSetElement("executeQueryDsResult", Query(h.Text(r, "myQuery")))));
            h.Add("ExecuteQueryAndReturnAsDS", r => QueryWithMessage(r, "ExecuteQueryAndReturnAsDS", "myQuery", "strReturnMsg", false));
            h.Add("ExecuteQueryAndReturnAsDataSet", r => QueryWithMessage(r, "ExecuteQueryAndReturnAsDataSet", "strSql", "strReturnMsg", false));
            h.Add("ExecuteQueryAndReturnAsDataTable", r => QueryWithMessage(r, "ExecuteQueryAndReturnAsDataTable", "strSql", "strReturnMsg", false));
            h.Add("ExecuteQueryDs", r => QueryWithMessage(r, "ExecuteQueryDs", "strSql", "strReturnMsg", true));
            h.Add("ExecuteQueryDsFromBase64Sql", r =>
            {
                string sql = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(h.Text(r, "strBase64Sql")));
                return QueryWithMessage(r, "ExecuteQueryDsFromBase64Sql", sql, true);
            });
            h.Add("ExecuteQueryWithUniqueResultAsString", r =>
            {
                DataSet ds = Query(h.Text(r, "strSqlQueryWithUniqueResult"));
                string value = ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? Convert.ToString(ds.Tables[0].Rows[0][0]) : "";
                return h.Reply("ExecuteQueryWithUniqueResultAsStringResponse", h.Reply("ExecuteQueryWithUniqueResultAsStringResult", value));
            });
            h.Add("executeNonQuery", r => h.Reply("executeNonQueryResponse", h.Reply("executeNonQueryResult", NonQueryStatus(h.Text(r, "myExecuteQuery")))));
            h.Add("executeQuery", r => h.Reply("executeQueryResponse", h.Reply("executeQueryResult", NonQueryStatus(h.Text(r, "myQuery")))));
            h.Add("ExeNonQueriesInTransaction", r =>
            {
                string msg = "";
                bool ok = true;
                try { NonQueries(Strings(r, "arSqlSentences")); }
                catch (Exception ex) { ok = false; msg = ex.Message; }
                return h.Reply("ExeNonQueriesInTransactionResponse", h.Reply("ExeNonQueriesInTransactionResult", ok ? "true" : "false"), h.Reply("strMsg", msg));
            });
            h.Add("ExecuteSeveralDSQueries", r =>
            {
                DataSet all = new DataSet();
                int i = 0;
                foreach (string sql in Strings(r, "arSqlSentences"))
                {
                    DataTable t = Query(sql).Tables[0].Copy();
                    t.TableName = "Table" + (i++ == 0 ? "" : i.ToString());
                    all.Tables.Add(t);
                }
                return h.Reply("ExecuteSeveralDSQueriesResponse", DataSetElement("ExecuteSeveralDSQueriesResult", all), h.Reply("strMsg", ""));
            });

            // Product structure: the PRODUCT, MODULE and ZIP tables of the database.
            h.Add("GetAllProductStructure", r => h.Reply("GetAllProductStructureResponse", DataSetElement("GetAllProductStructureResult", Tables(null, "PRODUCT", "MODULE", "ZIP"))));
            // By customer: the rows of those tables whose CUSTOMER column names the customer.
            h.Add("GetProductStructureByCustomer", r => h.Reply("GetProductStructureByCustomerResponse",
                DataSetElement("GetProductStructureByCustomerResult", Tables(Filter("CUSTOMER", h.Text(r, "strCustomer")), "PRODUCT", "MODULE", "ZIP"))));
            // By product and licence references: the rows whose product (ID in PRODUCT, PRO_ID in the
            // others) and LIC_ID columns match a reference the client sends.
            h.Add("GetProductStructureByProductsAndLicenses", r =>
            {
                DataSet result = new DataSet("NewDataSet");
                DataSet references = ReadDataSet(r.Element(h.Ns + "dsProductLicenseReferencesList"));
                if (references.Tables.Contains("ProductLicenseReference"))
                    foreach (DataRow reference in references.Tables["ProductLicenseReference"].Rows)
                        foreach (string name in new[] { "PRODUCT", "MODULE", "ZIP" })
                            result.Merge(Tables(Filter(name == "PRODUCT" ? "ID" : "PRO_ID", Convert.ToString(reference["ProductId"]),
                                "LIC_ID", Convert.ToString(reference["LicenseId"])), name));
                return h.Reply("GetProductStructureByProductsAndLicensesResponse",
                    DataSetElement("GetProductStructureByProductsAndLicensesResult", result), h.Reply("strReturnMsg", ""));
            });
            h.Add("GetLicensesAndPackagesDataByCustomer", r => h.Reply("GetLicensesAndPackagesDataByCustomerResponse",
                DataSetElement("GetLicensesAndPackagesDataByCustomerResult", Tables(Filter("CUSTOMER", h.Text(r, "strCustomerName")), "LICENSES_MODULES_BY_CUSTOMER"))));
            h.Add("GetAllPackageModuleAndOfficeStructure", r => h.Reply("GetAllPackageModuleAndOfficeStructureResponse",
                DataSetElement("GetAllPackageModuleAndOfficeStructureResult", Tables(null, "PACKAGE", "PACKAGE_MODULE", "OFFICE_PACKAGE", "OFFICE", "MODULE", "MODULE_DEPENDENCE")),
                h.Reply("strMsg", "")));

            // Files of a customer for a product (and download location): the rows of CUSTOMER_FILE.
            h.Add("GetGalvatecCustomerFileRefsX", r => h.Reply("GetGalvatecCustomerFileRefsXResponse",
                DataSetElement("GetGalvatecCustomerFileRefsXResult", Tables(Filter("PRODUCT", h.Text(r, "strProductName"), "DOW_LOC_NAME", h.Text(r, "strDowLocName"),
                    "CUSTOMER", h.Text(r, "strCustomerOrAccountName")), "CUSTOMER_FILE")),
                h.Reply("strReturnMsg", "")));

            // Files of the service's folders, under the files root.
            h.Add("GetHttpFileInfoDSFromHttpFileWrapperDS", r => h.Reply("GetHttpFileInfoDSFromHttpFileWrapperDSResponse",
                DataSetElement("GetHttpFileInfoDSFromHttpFileWrapperDSResult", HttpFileInfos(ReadDataSet(r.Element(h.Ns + "dsHttpFileWrappers")))),
                h.Reply("strReturnMsg", "")));
            h.Add("FileExists", r => h.Reply("FileExistsResponse", h.Reply("FileExistsResult",
                File.Exists(FilePath(h.Text(r, "strRootFolder"), h.Text(r, "strDirectory"), h.Text(r, "strFileToReview"))) ? "true" : "false")));
            h.Add("GetLastModifyDate", r =>
            {
                string dir = h.Text(r, "strDirectory");
                XElement result = h.Reply("GetLastModifyDateResult");
                foreach (string name in (h.Text(r, "strZipFiles") ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string path = FilePath("", dir, name.Trim());
                    DateTime date = File.Exists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
                    result.Add(h.Reply("dateTime", XmlConvert.ToString(date, XmlDateTimeSerializationMode.RoundtripKind)));
                }
                return h.Reply("GetLastModifyDateResponse", result);
            });

            h.Run();
            return 0;
        }

        static Dictionary<string, string> Filter(params string[] columnsAndValues)
        {
            Dictionary<string, string> filters = new Dictionary<string, string>();
            for (int i = 0; i + 1 < columnsAndValues.Length; i += 2)
                if (!string.IsNullOrEmpty(columnsAndValues[i + 1]))
                    filters[columnsAndValues[i]] = columnsAndValues[i + 1];
            return filters;
        }

        /// <summary>A DataSet sent by the client: its schema and diffgram.</summary>
        static DataSet ReadDataSet(XElement e)
        {
            DataSet ds = new DataSet();
            if (e != null)
                using (StringReader reader = new StringReader(new XElement("Root", e.Elements()).ToString()))
                    ds.ReadXml(reader);
            return ds;
        }

        /// <summary>
        /// The size and date of each file named by the client's HttpFileWrapper rows, as the list of
        /// HttpFileInfo (FileInfoWrapper + HttpFileWrapper) the client deserializes.
        /// </summary>
        static DataSet HttpFileInfos(DataSet wrappers)
        {
            XElement list = new XElement("ArrayOfHttpFileInfo");
            if (wrappers.Tables.Contains("HttpFileWrapper"))
                foreach (DataRow row in wrappers.Tables["HttpFileWrapper"].Rows)
                {
                    string name = Convert.ToString(row["HttpFileName"]);
                    FileInfo fi = new FileInfo(FilePath("", Convert.ToString(row["HttpInternalFolderPath"]), name));
                    if (!fi.Exists) continue;
                    list.Add(new XElement("HttpFileInfo",
                        new XElement("FileInfoWrapperAssociated",
                            new XElement("Name", fi.Name),
                            new XElement("LastWriteTimeUtc", XmlConvert.ToString(fi.LastWriteTimeUtc, XmlDateTimeSerializationMode.Utc)),
                            new XElement("LengthInBytes", fi.Length)),
                        new XElement("HttpFileWrapperAssociated",
                            new XElement("HttpFileName", name),
                            new XElement("HttpFilePath", Convert.ToString(row["HttpFilePath"])),
                            new XElement("HttpInternalFolderPath", Convert.ToString(row["HttpInternalFolderPath"])))));
                }
            DataSet ds = new DataSet();
            using (StringReader reader = new StringReader(list.ToString()))
                ds.ReadXml(reader);
            return ds;
        }

        static XElement QueryWithMessage(XElement r, string op, string sqlParam, string msgParam, bool withResult)
        {
            return QueryWithMessage(r, op, s_host.Text(r, sqlParam), withResult);
        }

        static XElement QueryWithMessage(XElement r, string op, string sql, bool withResult)
        {
            SoapHost h = s_host;
            string msg = "";
            DataSet ds = null;
            try { ds = Query(sql); }
            catch (Exception ex) { msg = ex.Message; }
            // A failed query leaves the result out (null), as the service does.
            XElement reply = h.Reply(op + "Response", ds == null ? null : DataSetElement(op + "Result", ds));
            if (withResult) reply.Add(h.Reply("iResult", ds == null ? "-1" : "0"));
            reply.Add(h.Reply("strReturnMsg", msg));
            return reply;
        }

        static IEnumerable<string> Strings(XElement r, string name)
        {
            XElement e = r.Element(s_host.Ns + name);
            return e == null ? Enumerable.Empty<string>() : e.Elements().Select(x => x.Value).ToList();
        }

        static SQLiteConnection Open()
        {
            SQLiteConnection c = new SQLiteConnection("Data Source=" + s_db + ";Version=3;");
            c.Open();
            return c;
        }

        /// <summary>
        /// The client writes SQL for the service's Access database; its date literals #M/D/YYYY[ h:m[:s]]#
        /// become the ISO text that SQLite compares.
        /// </summary>
        static string FromAccessSql(string sql)
        {
            return Regex.Replace(sql, @"#(\d{1,2})/(\d{1,2})/(\d{4})(?: (\d{1,2}):(\d{2})(?::(\d{2}))?)?#", m =>
            {
                string date = m.Groups[3].Value + "-" + m.Groups[1].Value.PadLeft(2, '0') + "-" + m.Groups[2].Value.PadLeft(2, '0');
                if (m.Groups[4].Success)
                    date += " " + m.Groups[4].Value.PadLeft(2, '0') + ":" + m.Groups[5].Value + ":" + (m.Groups[6].Success ? m.Groups[6].Value : "00");
                return "'" + date + "'";
            });
        }

        static DataSet Query(string sql)
        {
            DataSet ds = new DataSet("NewDataSet");
            using (SQLiteConnection c = Open())
            using (SQLiteDataAdapter a = new SQLiteDataAdapter(FromAccessSql(sql), c))
                a.Fill(ds);
            return ds;
        }

        /// <summary>
        /// The named tables (or views) that exist in the database; with filters, only the rows whose
        /// filter columns hold the values (a table without such a column is not filtered on it).
        /// </summary>
        static DataSet Tables(IDictionary<string, string> filters, params string[] names)
        {
            DataSet ds = new DataSet("NewDataSet");
            using (SQLiteConnection c = Open())
                foreach (string name in names)
                {
                    using (SQLiteCommand exists = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master WHERE name = @name", c))
                    {
                        exists.Parameters.AddWithValue("@name", name);
                        if (Convert.ToInt32(exists.ExecuteScalar()) == 0) continue;
                    }
                    SQLiteCommand select = new SQLiteCommand("SELECT * FROM [" + name + "]", c);
                    string where = " WHERE ";
                    int i = 0;
                    foreach (KeyValuePair<string, string> filter in filters ?? new Dictionary<string, string>())
                    {
                        using (SQLiteCommand columns = new SQLiteCommand("SELECT COUNT(*) FROM pragma_table_info(@name) WHERE name = @column", c))
                        {
                            columns.Parameters.AddWithValue("@name", name);
                            columns.Parameters.AddWithValue("@column", filter.Key);
                            if (Convert.ToInt32(columns.ExecuteScalar()) == 0) continue;
                        }
                        select.CommandText += where + "[" + filter.Key + "] = @value" + i;
                        select.Parameters.AddWithValue("@value" + i++, filter.Value);
                        where = " AND ";
                    }
                    using (select)
                    using (SQLiteDataAdapter a = new SQLiteDataAdapter(select))
                        a.Fill(ds, name);
                }
            return ds;
        }

        static string NonQueryStatus(string sql)
        {
            try
            {
                NonQueries(new[] { sql });
                return "Status: success";
            }
            catch (Exception ex)
            {
                return "Status: " + ex.Message;
            }
        }

        static void NonQueries(IEnumerable<string> sqls)
        {
            using (SQLiteConnection c = Open())
            using (SQLiteTransaction t = c.BeginTransaction())
            {
                foreach (string sql in sqls)
                    using (SQLiteCommand cmd = new SQLiteCommand(FromAccessSql(sql), c, t))
                        cmd.ExecuteNonQuery();
                t.Commit();
            }
        }

        static string FilePath(string root, string dir, string name)
        {
            string path = s_files;
            foreach (string part in new[] { root, dir, name })
                if (!string.IsNullOrEmpty(part))
                    path = Path.Combine(path, part.Replace('\\', '/').Trim('/'));
            return path;
        }

        /// <summary>A DataSet as the .asmx service writes it: its schema followed by its diffgram.</summary>
        static XElement DataSetElement(string name, DataSet ds)
        {
            XElement e = s_host.Reply(name);
            StringWriter schema = new StringWriter();
            ds.WriteXmlSchema(schema);
            e.Add(XElement.Parse(schema.ToString()));
            StringWriter data = new StringWriter();
            ds.WriteXml(data, XmlWriteMode.DiffGram);
            e.Add(XElement.Parse(data.ToString()));
            return e;
        }
    }
}
