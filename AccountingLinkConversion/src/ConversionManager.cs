/*
 * Converts accounting-link records from an old Act database into the new database when the host
 * reports a database conversion. OnLoad subscribes to the conversion and after-logon events, and
 * OnUnLoad removes both. On conversion, the old and new database names are saved and a link data
 * file next to the old database is checked for. If one exists, its links are read one by one, each
 * owner is mapped to a new user id through SqlTarget, and driver config and link rows are written.
 * The justConverted flag carries over to the next logon, which turns the accounting link on for
 * that user.
 */
using System;
using Act.UI;

namespace AccountingLinkConversion
{
	/// <summary>
	/// The host calls OnLoad and OnUnLoad; every other member runs from the two event handlers or
	/// from outside callers.
	/// </summary>
	public class ConversionManager : IPlugin
	{
		#region Plugin Implementation

        /// <summary>
        /// Set in OnLoad and read by both handlers; it is also passed to each SqlTarget.
        /// </summary>
        private ActApplication actApp;
        /// <summary>
        /// Taken from the conversion event; SourceHasLinks reads it, so it must be set before that
        /// call.
        /// </summary>
        private string oldDatabaseName;
        private string newDatabaseName;
        /// <summary>
        /// Replaced by a new SqlTarget on each conversion that finds a link data file.
        /// </summary>
        private SqlTarget targetDB;
        /// <summary>
        /// Set at the end of every conversion and cleared by the first logon that follows.
        /// </summary>
        private bool justConverted = false;
		/// <summary>
		/// Constructor
		/// </summary>
		public ConversionManager()
		{

		}

		
        /// <summary>
        /// Keeps the application reference for later use, then hooks both events so that later
        /// conversions and logons reach this plugin.
        /// </summary>
        public void OnLoad(ActApplication actApp)
        {
            this.actApp = actApp;
            actApp.AfterLogon += new EventHandler(actApp_AfterLogon);
            actApp.ActFramework.Converted += new Act.Framework.ActFramework.ConversionHandler(ActFramework_Converted);
        }

		/// <summary>
		/// OnUnLoad signals the plugin to release any resources still in use.
		/// </summary>
		public void OnUnLoad()
		{
            if (actApp != null)
            {
                // Removing a newly built delegate works because delegates compare equal by target
                // and method, so this detaches the handlers added in OnLoad.
                actApp.AfterLogon -= new EventHandler(actApp_AfterLogon);
                actApp.ActFramework.Converted -= new Act.Framework.ActFramework.ConversionHandler(ActFramework_Converted);
            }
		}


		#endregion

        #region Convert Field Ids
        /// <summary>
        /// Convert ACT! 6.0 FieldId values to ACT! PREMIUM3 field names
        /// </summary>
        /// <param name="oldFieldId">ACT! 6.0 field id</param>
        /// <returns></returns>
        public string ConvertFieldId(int oldFieldId)
        {
            // Stays empty for any id that no case matches, so callers get "" rather than null.
            string newFieldName = "";
            // A fixed table from numeric field ids to table-qualified column names; for example,
            // 78 gives "TBL_CONTACT.FIRSTNAME".
            switch (oldFieldId)
            {
                case 5:
                    newFieldName = "TBL_CONTACT.ISPRIVATE";
                    break;
                case 25:
                    newFieldName = "TBL_CONTACT.COMPANYNAME";
                    break;
                case 78:
                    newFieldName = "TBL_CONTACT.FIRSTNAME";
                    break;
                case 79:
                    newFieldName = "TBL_CONTACT.LASTNAME";
                    break;
                case 26:
                    newFieldName = "TBL_CONTACT.FULLNAME";
                    break;
                case 46:
                    newFieldName = "TBL_CONTACT.JOBTITLE";
                    break;
                case 27:
                    newFieldName = "TBL_CONTACT.BUSINESS_LINE1";
                    break;
                case 28:
                    newFieldName = "TBL_CONTACT.BUSINESS_LINE2";
                    break;
                case 29:
                    newFieldName = "TBL_CONTACT.BUSINESS_LINE3";
                    break;
                case 30:
                    newFieldName = "TBL_CONTACT.BUSINESS_CITY";
                    break;
                case 31:
                    newFieldName = "TBL_CONTACT.BUSINESS_STATE";
                    break;
                case 32:
                    newFieldName = "TBL_CONTACT.BUSINESS_POSTALCODE";
                    break;
                case 33:
                    newFieldName = "TBL_CONTACT.BUSINESS_COUNTRYNAME";
                    break;
                case 94:
                    newFieldName = "TBL_CONTACT.CONTACTWEBADDRESS";
                    break;
                case 34:
                    newFieldName = "TBL_CONTACT.CATEGORY";
                    break;
                case 35:
                    newFieldName = "TBL_CONTACT.BUSINESS_PHONE";
                    break;
                case 36:
                    newFieldName = "TBL_CONTACT.FAX_PHONE";
                    break;
                case 37:
                    newFieldName = "TBL_CONTACT.HOME_PHONE";
                    break;
                case 38:
                    newFieldName = "TBL_CONTACT.MOBILE_PHONE";
                    break;
                case 39:
                    newFieldName = "TBL_CONTACT.PAGER_PHONE";
                    break;
                case 88:
                    newFieldName = "TBL_CONTACT.DEPARTMENT";
                    break;
                case 40:
                    newFieldName = "TBL_CONTACT.SALUTATION";
                    break;
                case 89:
                    newFieldName = "TBL_CONTACT.SPOUSENAME";
                    break;
                case 48:
                    newFieldName = "TBL_CONTACT.LASTRESULTS";
                    break;
                case 49:
                    newFieldName = "TBL_CONTACT.REFERREDBY";
                    break;
                case 50:
                    newFieldName = "TBL_CONTACT.USER1";
                    break;
                case 51:
                    newFieldName = "TBL_CONTACT.USER2";
                    break;
                case 52:
                    newFieldName = "TBL_CONTACT.USER3";
                    break;
                case 53:
                    newFieldName = "TBL_CONTACT.USER4";
                    break;
                case 54:
                    newFieldName = "TBL_CONTACT.USER5";
                    break;
                case 55:
                    newFieldName = "TBL_CONTACT.USER6";
                    break;
                case 56:
                    newFieldName = "TBL_CONTACT.USER7";
                    break;
                case 57:
                    newFieldName = "TBL_CONTACT.USER8";
                    break;
                case 58:
                    newFieldName = "TBL_CONTACT.USER9";
                    break;
                case 59:
                    newFieldName = "TBL_CONTACT.USER10";
                    break;
                case 95:
                    newFieldName = "TBL_CONTACT.TICKERSYMBOL";
                    break;
                case 200:
                    newFieldName = "TBL_CONTACT.BUSINESS_EMAIL";
                    break;
                default:
                    // Debug.Assert fires only in debug builds; in release builds an unknown id
                    // silently returns "".
                    System.Diagnostics.Debug.Assert(false, "Failed to convert ACT! 6.0 field id.");
                    break;
            }
            return newFieldName;
        }


        #endregion

        #region ActFramework Converted
        private void ActFramework_Converted(object sender, Act.Framework.ActFramework.ConversionEventArgs e)
        {
            this.oldDatabaseName = e.OldDatabaseName;
            this.newDatabaseName = e.NewDatabaseName;

            // Only conver links if source database has a .RDB database
            if (this.SourceHasLinks()) 
            {
                try
                {
                    // The SqlTarget constructor fetches the admin password and throws if that
                    // fails, so the outer catch ends the whole link conversion.
                    targetDB = new SqlTarget(this.actApp, this.newDatabaseName);
                    Interop.LinkDataWrapperLib.LinkDataClass ld = new Interop.LinkDataWrapperLib.LinkDataClass();
                    // The link data is opened from the old database name, not from the .RDB path
                    // that SourceHasLinks checks.
                    ld.Open(oldDatabaseName);
                    Interop.LinkDataWrapperLib.Links links = ld.Links;
                    // Cursor-style reading: move to the first record, then loop until EOF, with
                    // Next called in the finally block below.
                    links.First();
                    while (!links.EOF)
                    {
                        try
                        {
                            // Guid.Empty comes back both when no mapped user exists and when the
                            // lookup failed, because SqlTarget catches its own errors.
                            Guid userId = targetDB.ConvertActUserId(links.FrontOfficeId);
                            if (userId != Guid.Empty)
                            {

                                // The Guid string constructor throws FormatException on a
                                // malformed driver value; the inner catch handles it and only that
                                // link is skipped.
                                Guid clsid = new Guid(links.Driver);
                                int type = links.BackOfficeType;
                                // The "as" cast gives null if the id is not a byte array;
                                // ToBase64String then throws ArgumentNullException, which is also
                                // handled per link.
                                byte[] bytes = links.BackOfficeId as byte[];
                                string backOfficeId = System.Convert.ToBase64String(bytes);
                                bool primary = links.IsPrimary;
                                // Both hashes are written as empty strings for every converted
                                // link.
                                string boHash = "";
                                string foHash = "";

                                // The config row is written before the link. InsertConfig checks
                                // whether the row exists first, so calling it for every link adds
                                // at most one row per driver.
                                targetDB.InsertConfig(clsid);
                                targetDB.InsertLink(clsid, type, backOfficeId, userId, primary, boHash, foHash);

                            }
                        }
                        catch (Exception ex) 
                        {
                            // Shows the error for this one link; because of the finally block, the
                            // loop still goes on to the next record.
                            System.Windows.Forms.MessageBox.Show("Error in links: " + ex.Message);
                        }
                        finally
                        {
                            // Advancing in finally means a failing record is never read again;
                            // without it, an exception would loop on the same record forever.
                            links.Next();
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Catches failures outside the per-link loop, such as building SqlTarget or
                    // opening the link data, and shows the full exception text.
                    System.Windows.Forms.MessageBox.Show("Error: " + ex.ToString());
                }

            }
            // Set even when no link file was found, so the next logon still turns on the
            // accounting link.
            this.justConverted = true;
        }
        #endregion

        #region SourceHasLinks
        /// <summary>
        /// Check if a link data (.RDB) file exists
        /// </summary>
        /// <returns></returns>
        private bool SourceHasLinks()
        {
            // Link Data is stored in {DBPATh}.RDB

            // Strip the .ACT extension from the database name
            int index = this.oldDatabaseName.LastIndexOf(".");
            // Replaces the text from the last dot onward; for example, "Sales.ACT" becomes
            // "Sales.RDB", and a folder such as "My.Db\Sales.ACT" keeps its dot because only the
            // last one counts.
            string RdbName = this.oldDatabaseName.Substring(0, index) + ".RDB";
            return System.IO.File.Exists(RdbName);
        }
        #endregion

        /// <summary>
        /// Because the flag is cleared here, only the first logon after a conversion gets the
        /// setting.
        /// </summary>
        private void actApp_AfterLogon(object sender, EventArgs e)
        {
            // The conversion process does not create an accounting link config row for each user.
            // We only want to do this once per user and will do it when they login,
            // then set flag to false.

            if (this.justConverted == true)
            {
                // Switches the accounting link on for the user who is currently logged on, using
                // the framework's user manager.
                this.actApp.ActFramework.CurrentUser.SetUseAccountingLink(this.actApp.ActFramework.Users, true);
                justConverted = false;
            }

        }

    }
}
