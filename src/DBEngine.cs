/*
 * Looks up a family id for an article code in a local .mdb database over ODBC. The constructor
 * opens one connection, and every query in the class runs on it. sGetIdFamFromCodArt first tries a
 * direct lookup by article code. When that finds nothing, it loads attribute rows for a fixed set
 * of series and narrows the matching item ids one parameter code at a time, comparing codes with
 * leading zeros ignored through sRemove0Left. The result is the id as a string, or an empty string
 * when no single item is left.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;

namespace Easy3D
{
    /// <summary>
    /// The connection is open from construction on; callers create one instance and then call
    /// sGetIdFamFromCodArt, which runs its commands on that connection and closes each reader it
    /// opens.
    /// </summary>
    class DBEngine
    {
        /// <summary>
        /// Folder of the running program; OpenDB looks for MWORDATA.MDB directly inside it.
        /// </summary>
        private string sPathEseguibile = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Created empty here; OpenDB gives it a connection string and opens it, and every command
        /// below is built on it.
        /// </summary>
        OdbcConnection conn = new OdbcConnection();          

        /// <summary>
        /// Because the connection opens here, a missing database file or driver surfaces as an
        /// exception from the constructor itself, since nothing in OpenDB catches it.
        /// </summary>
        public DBEngine()
        {
            InitializeConnection();
        }

        private void InitializeConnection()
        {
            OpenDB();

        }
       
        private void OpenDB()
        {
            // The connection string holds three entries: the driver name, Dbq with the full path
            // of the database file, and Pwd.
            OdbcConnectionStringBuilder odbcBuilder = new OdbcConnectionStringBuilder();
            odbcBuilder.Clear();
            odbcBuilder.Driver = "Microsoft Access Driver (*.mdb)";
            odbcBuilder.Add("Dbq", sPathEseguibile + "\\MWORDATA.MDB");
            odbcBuilder.Add("Pwd", "DB_PASSWORD_PLACEHOLDER");
            conn.ConnectionString = odbcBuilder.ConnectionString;
            conn.Open();
        }

       
        /// <summary>
        /// After this runs, ExecuteReader on conn throws until the connection is opened again.
        /// </summary>
        private void CloseDB()
        {
            conn.Close();
        }

        /// <summary>
        /// s1ParamCode to s8ParamCode are attribute codes in ORDINE order, and "#" marks where the
        /// real parameters end. s2ParamCode to s8ParamCode must be non-null because Equals is
        /// called on them, and s1ParamCode goes through sRemove0Left, which throws on null,
        /// whenever the fallback runs. Only "it" and "en" change the language tag; any other value
        /// keeps "I". The method returns "" when neither lookup ends with a single id.
        /// </summary>
        public string sGetIdFamFromCodArt(string sCodArt, string s1ParamCode, string s2ParamCode, string s3ParamCode, string s4ParamCode, string s5ParamCode, string s6ParamCode, string s7ParamCode, string s8ParamCode, string sLanguage)
        {

            string sIdFam = "";
            string languageTag = "I";
            int iNumParam = 1;
            // Rows of the fallback query; filled only when the direct lookup finds no family.
            List<ID_FAM_queryRow> oID_FAM_queryRows = new List<ID_FAM_queryRow>();
            // One candidate list per ORDINE level: list N holds the ids of items whose ORDINE N
            // row matches code N and which also survived level N-1.
            List<int> list1 = new List<int>();
            List<int> list2 = new List<int>();
            List<int> list3 = new List<int>();
            List<int> list4 = new List<int>();
            List<int> list5 = new List<int>();
            List<int> list6 = new List<int>();
            List<int> list7 = new List<int>();
            List<int> list8 = new List<int>();

            switch (sLanguage)
            {
                case "it": 
                    {
                        languageTag = "I";
                        break;
                    }
                case "en": 
                    {
                        languageTag = "E";
                        break;
                    }
                default: 
                    {
                        break;
                    }
            }

            // The language tag picks the tables: B00I or B00E here, and M1I or M1E in the
            // fallback.
            string sRootB00 = "B00" + languageTag;
            String sCommandText = "SELECT BD1.ID_FAM FROM BD1 WHERE BD1.ID_ART = (select " + sRootB00 + ".ID_ART from " + sRootB00 + " WHERE " + sRootB00 + ".COD_ART=?);";
            OdbcCommand cmd = new OdbcCommand(sCommandText, conn);
            // The article code is bound to the ? as a positional ODBC parameter, so the name given
            // here plays no part. A null code is sent as an empty string.
            cmd.Parameters.AddWithValue("@codArt", sCodArt ?? "");
            OdbcDataReader reader = cmd.ExecuteReader(); //Produce un data reader in cui si puņ iterare sul result set restituito

            if (reader.HasRows)
            {
                // Only the first row is read. A NULL ID_FAM leaves sIdFam empty, which sends the
                // method to the fallback below.
                reader.Read();
                if (!reader.IsDBNull(0))
                {
                    sIdFam = reader.GetInt32(0).ToString();
                }

            }
            // The reader is closed before the fallback command is run on the same connection.
            reader.Close();

            // Counts leading parameters that are not "#". s1 always counts, and the nesting stops
            // at the first "#". Example: s2 "12", s3 "#", s4 "5" gives iNumParam 2, because s4 is
            // never reached.
            if (!s2ParamCode.Equals("#"))
            {
                iNumParam++;
                if (!s3ParamCode.Equals("#"))
                {
                    iNumParam++;
                    if (!s4ParamCode.Equals("#"))
                    {
                        iNumParam++;
                        if (!s5ParamCode.Equals("#"))
                        {
                            iNumParam++;
                            if (!s6ParamCode.Equals("#"))
                            {
                                iNumParam++;
                                if (!s7ParamCode.Equals("#"))
                                {
                                    iNumParam++;
                                    if (!s8ParamCode.Equals("#"))
                                    {
                                        iNumParam++;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Fallback: all attribute rows of the listed series are loaded, sorted by code, item
            // and ORDINE, and then filtered in memory.
            if (sIdFam.Equals(""))
            {
                string sRootM1 = "M1" + languageTag;

                sCommandText = "SELECT KLM.ID_SERIE, KBD.ID_ITEM, KLM.ID_VALORE, KL1.ORDINE, L1I.TITOLO," + sRootM1 + ".CODICE, " + sRootM1 + ".DESCRIZIONE FROM ((((K1I INNER JOIN KLM ON K1I.ID_SERIE = KLM.ID_SERIE) INNER JOIN KBD ON K1I.ID_SERIE = KBD.ID_SERIE) INNER JOIN " + sRootM1 + " ON (KLM.ID_ATTR =" + sRootM1 + ".ID_ATTR) AND (KLM.ID_VALORE = " + sRootM1 + ".ID_VALORE)) INNER JOIN L1I ON KLM.ID_ATTR = L1I.ID_ATTR) INNER JOIN KL1 ON (K1I.ID_SERIE = KL1.ID_SERIE) AND (L1I.ID_ATTR = KL1.ID_ATTR) WHERE KLM.ID_SERIE in (110,121,129,131,149,156,162,117,118)  ORDER BY " + sRootM1 + ".CODICE,KBD.ID_ITEM, KL1.ORDINE;";
                cmd = new OdbcCommand(sCommandText, conn);
                reader = cmd.ExecuteReader();

                // A NULL column leaves the matching field at its default, 0 for numbers and null
                // for strings.
                while (reader.Read())
                {
                    ID_FAM_queryRow oRow = new ID_FAM_queryRow();

                    if (!reader.IsDBNull(0))
                    {
                        oRow.iIdSerie = reader.GetInt32(0);
                    }
                    if (!reader.IsDBNull(1))
                    {
                        oRow.iIdItem = reader.GetInt32(1);
                    }
                    if (!reader.IsDBNull(2))
                    {
                        oRow.iIdValore = reader.GetInt32(2);
                    }
                    if (!reader.IsDBNull(3))
                    {
                        oRow.iOrdine = reader.GetInt32(3);
                    }
                    if (!reader.IsDBNull(4))
                    {
                        oRow.sTitolo = reader.GetString(4);
                    }
                    if (!reader.IsDBNull(5))
                    {
                        oRow.sCodice = reader.GetString(5);
                    }
                    if (!reader.IsDBNull(6))
                    {
                        oRow.sDescrizione = reader.GetString(6);
                    }


                    oID_FAM_queryRows.Add(oRow);
                }


                reader.Close();

                // Level 1 seeds the candidates with items that have an ORDINE 1 row whose code
                // equals s1ParamCode once leading zeros are ignored, so "007" matches "7".
                // Duplicate ids are skipped here.
                for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                {
                    if ((oID_FAM_queryRows[i].iOrdine == 1) && (sRemove0Left(oID_FAM_queryRows[i].sCodice).Equals(sRemove0Left(s1ParamCode))))
                    {
                        if (!(list1.Contains(oID_FAM_queryRows[i].iIdItem)))
                        {
                            list1.Add(oID_FAM_queryRows[i].iIdItem);
                        }
                    }
                }

                // With no level-1 match, the method returns "" without trying the other levels.
                if (list1.Count != 0)
                {
                    for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                    {

                        // Unlike list1, ids here are added without a duplicate check, so an item
                        // with two matching rows appears twice.
                        if ((oID_FAM_queryRows[i].iOrdine == 2) && (sRemove0Left(oID_FAM_queryRows[i].sCodice).Equals(sRemove0Left(s2ParamCode))) && (list1.Contains(oID_FAM_queryRows[i].iIdItem)))
                        {
                            list2.Add(oID_FAM_queryRows[i].iIdItem);
                        }
                    }

                    // A level that matches nothing does not empty the set: the previous list
                    // carries over, so a code such as "#" leaves the candidates unchanged. The
                    // assignment makes both names refer to the same list object.
                    if (list2.Count == 0)
                    {
                        list2 = list1;
                    }

                    for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                    {
                        if ((oID_FAM_queryRows[i].iOrdine == 3) && (sRemove0Left(oID_FAM_queryRows[i].sCodice).Equals(sRemove0Left(s3ParamCode))) && (list2.Contains(oID_FAM_queryRows[i].iIdItem)))
                        {
                            list3.Add(oID_FAM_queryRows[i].iIdItem);
                        }
                    }

                    if (list3.Count == 0)
                    {
                        list3 = list2;
                    }

                    for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                    {
                        if ((oID_FAM_queryRows[i].iOrdine == 4) && (sRemove0Left(oID_FAM_queryRows[i].sCodice).Equals(sRemove0Left(s4ParamCode))) && (list3.Contains(oID_FAM_queryRows[i].iIdItem)))
                        {
                            list4.Add(oID_FAM_queryRows[i].iIdItem);
                        }
                    }

                    if (list4.Count == 0)
                    {
                        list4 = list3;
                    }

                    for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                    {
                        if ((oID_FAM_queryRows[i].iOrdine == 5) && (sRemove0Left(oID_FAM_queryRows[i].sCodice).Equals(sRemove0Left(s5ParamCode))) && (list4.Contains(oID_FAM_queryRows[i].iIdItem)))
                        {
                            list5.Add(oID_FAM_queryRows[i].iIdItem);
                        }
                    }

                    if (list5.Count == 0)
                    {
                        list5 = list4;
                    }

                    for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                    {
                        if ((oID_FAM_queryRows[i].iOrdine == 6) && (sRemove0Left(oID_FAM_queryRows[i].sCodice).Equals(sRemove0Left(s6ParamCode))) && (list5.Contains(oID_FAM_queryRows[i].iIdItem)))
                        {
                            list6.Add(oID_FAM_queryRows[i].iIdItem);
                        }
                    }

                    if (list6.Count == 0)
                    {
                        list6 = list5;
                    }

                    for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                    {
                        if ((oID_FAM_queryRows[i].iOrdine == 7) && (sRemove0Left(oID_FAM_queryRows[i].sCodice).Equals(sRemove0Left(s7ParamCode))) && (list6.Contains(oID_FAM_queryRows[i].iIdItem)))
                        {
                            list7.Add(oID_FAM_queryRows[i].iIdItem);
                        }
                    }

                    if (list7.Count == 0)
                    {
                        list7 = list6;
                    }

                    for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                    {
                        if ((oID_FAM_queryRows[i].iOrdine == 8) && (sRemove0Left(oID_FAM_queryRows[i].sCodice).Equals(sRemove0Left(s8ParamCode))) && (list7.Contains(oID_FAM_queryRows[i].iIdItem)))
                        {
                            list8.Add(oID_FAM_queryRows[i].iIdItem);
                        }
                    }

                    if (list8.Count == 0)
                    {
                        list8 = list7;
                    }


                    // Keeps only items whose highest ORDINE across all their rows equals
                    // iNumParam. Example: with iNumParam 2, item 5 has rows up to ORDINE 2 and
                    // item 9 up to ORDINE 3, so item 9 is removed. listId is a copy, so removing
                    // from list8 does not shift the loop.
                    if (list8.Count > 1)
                    {
                        List<int> listId = new List<int>(list8);

                        for (int r = 0; r < listId.Count; r++)
                        {
                            int iMaxOrdine = 0;

                            for (int i = 0; i < oID_FAM_queryRows.Count; i++)
                            {

                                if (listId[r] == oID_FAM_queryRows[i].iIdItem)
                                {
                                    if (oID_FAM_queryRows[i].iOrdine > iMaxOrdine)
                                    {
                                        iMaxOrdine = oID_FAM_queryRows[i].iOrdine;
                                    }

                                }
                            }

                            // se non e!! valorizzato a 8 rimuovo la riga
                            if (iMaxOrdine != iNumParam)
                            {
                                // Remove takes out one occurrence per call, and listId holds the
                                // same entries, so each duplicate is visited and removed in turn.
                                list8.Remove(listId[r]);
                            }
                        }
                    }
                    // When list8 held exactly one id before the pruning step, the ORDINE check was
                    // skipped and that id is returned as is. Two or more survivors give "".
                    if (list8.Count == 1)
                    {
                        sIdFam = list8[0].ToString();
                    }
                }
            }


            return sIdFam;
        }

        /// <summary>
        /// Strips leading '0' characters but always keeps the last character: "0042" gives "42",
        /// "000" gives "0", and "" stays "". A null input throws at the Length check.
        /// </summary>
        private string sRemove0Left(string sInputString)
        {
            string sOutPut = "";

            for (; sInputString.Length > 1 && sInputString.StartsWith("0"); sInputString = sInputString.Substring(1))
            {
            }

            sOutPut = sInputString;

            return sOutPut;
        }

        /// <summary>
        /// Returns ID_ITEM from the first KBD row of the series, with the id written into the SQL
        /// text as a number. When there is no row, Read returns false and GetInt32 throws.
        /// </summary>
        private int GetIdFamigliaFromIdSerie(int idserie)
        {
            string sCommandText = "";
            int iIdFam = 0;
            sCommandText = " SELECT KBD.ID_ITEM FROM KBD " +
                       " WHERE KBD.ID_SERIE = " + idserie + " ;";

            OdbcCommand cmd = new OdbcCommand(sCommandText, conn);
            OdbcDataReader reader = cmd.ExecuteReader();

            reader.Read();

            iIdFam = reader.GetInt32(0);

            reader.Close();
            reader.Dispose();
            return iIdFam;
        }

        /// <summary>
        /// One row of the fallback query, with fields in the same order as its SELECT columns. The
        /// filtering reads iIdItem, iOrdine and sCodice.
        /// </summary>
        struct ID_FAM_queryRow
        {
            public int iIdSerie;
            public int iIdItem;
            public int iIdValore;
            public int iOrdine;
            public string sTitolo;
            public string sCodice;
            public string sDescrizione;
        }
    }
}
