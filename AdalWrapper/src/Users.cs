/*
 * Reaches the current user and the user count through the native security object of a contact
 * database. CurrentUser returns null and Count returns zero when no security object was obtained.
 * CurrentUser builds a new MCDALUserInfo copy on every call.
 */
namespace AdalWrapper
{
	public class Users
	{
		unsafe CDALSecurity* m_pSec;

		/// <summary>
		/// Leaves m_pSec null, so invariant fails and both members return their empty results.
		/// </summary>
		protected unsafe Users()
		{
			m_pSec=null;		
		} 

		public unsafe Users(MCDALContactDB Database)
		{
			m_pSec=null;
		   
			CDALContactDB *pDB = Database.GetContactDB();

			if (pDB != null)
				m_pSec = pDB->GetSecurity();
		}


		protected unsafe bool invariant()
		{
			return(m_pSec != null);
		}
		public unsafe MCDALUserInfo CurrentUser
		{
			get
			{
                MCDALUserInfo mUser = null;

				if (invariant() == false)
					return null;

				CDALUserInfo* pUserInfo = m_pSec->GetCurrentUser();
                mUser = new MCDALUserInfo();
                mUser.CopyFrom(pUserInfo);
                
                return mUser;
			}
		}

        public unsafe int Count
        {
            get
            {
                if (invariant() == false)
                    return 0;

                // The count is the native GetUsers result for the AddUser filter with name
                // ordering.
                return m_pSec->GetUsers((int) CDALSecurity.UsersFilterFlags.AddUser, (int) CDALSecurity.UserSortOrder.ByName);
            }
        }
	}
}
