/*
 * Wraps the note and history table on top of MTable. Values are read by numeric field id through
 * GetData. GetAttachment turns the blob in field 28 into a string, and IsNote compares the entry's
 * type code with Note. TableType, SchemaType and GetBaseList supply the native table code, schema
 * code and list to the base class.
 */
using System;
namespace AdalWrapper
{
	public partial class NoteHistory : MTable 
	{
		unsafe CDALNoteHistoryList * m_pList;

        /// <summary>
        /// The first three members take their values from the native event ids, and the rest are
        /// fixed codes. Codes not listed, such as 18 through 49, have no name here.
        /// </summary>
        public enum Type {
            EmailAttachment = (int)CDALNoteHistoryList.EventId.EmailAttachment,
            Attachment = (int)CDALNoteHistoryList.EventId.Attachment,
            Note = (int)CDALNoteHistoryList.EventId.Note,
            LastHistoryType = 99,
            SaleLost = 58,
            SaleWon = 57,
            Error = 56,
            MeetingErased = 55,
            ToDoErased = 54,
            ReplaceFieldsLog = 53,
            SynchReceived = 52,
            SynchSent = 51,
            FaxSent = 50,
            CallLeftMessage = 17,
            EmailSent = 16,
            DeleteActivity = 15,
            UpdateActivity = 14,
            UpdateContact = 13,
            ContactDeleted = 12,
            CallErased = 11,
            ToDoNotDone = 9,
            ToDoDone = 8,
            MeetingNotDone = 7,
            MeetingDone = 6,
            LetterSent = 5,
            Access = 4,
            FieldChanged = 3,
            CallReceived = 2,
            CallComplete = 1,
            CallAttempt = 0,
            Timer = 10
        }

        public Object GetCreateTime()
        {
			return GetData(500);
        }
         
		public String GetAttachment()
		{
			MCBlob blob=null;
			String retval = null;
			Object obj =null;

            blob = null;
			retval = null;
			obj = GetData(28);

			// A null value passes this cast and gives a null result; a value that is not an MCBlob
			// makes the cast throw InvalidCastException.
			blob = (MCBlob) obj;
			if (blob != null)
				retval = blob.ToString();

			return retval;
		}

        public bool IsNote()
        {
            // Both sides are compared as plain integers, so the result depends only on the numeric
            // code that GetNHType returns.
            return ((int)this.GetNHType() == (int) Type.Note );
        }

 		public override int TableType
		{
		    // Returns type of underlying dbb table
		    get { return 104;   }
		}
	
		public override int SchemaType 
		{ 
		    // Returns type of underlying dbb schema
	        get { return 4;   }
	    }
		
		protected override unsafe CDALBaseList*    GetBaseList()
		{
			return (CDALBaseList*)m_pList;
		}
	}

       
}
