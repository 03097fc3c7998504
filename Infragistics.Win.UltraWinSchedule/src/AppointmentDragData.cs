using System;

namespace Infragistics.Win.UltraWinSchedule
{
	using Infragistics.Win.UltraWinSchedule.DayView;

	/// <summary>
	/// This object is used internally during a Appointment drag operation to keep metrics necessary to drag a list of appointment objects 
	/// if the user is dragging multiple appointments.
	/// </summary>
	internal class AppointmentDragData
	{
		#region Private Variables
		/// <summary>
		/// Never set in the code shown.
		/// </summary>
		private UltraDayView dayView;
		#endregion // Private Variables

		#region Internal Variables
		//=============================================================================
		//				Internal Vars
		//=============================================================================

		// Stores the Primary Appointment that is being dragged
		internal Appointment PrimaryAppointment;

		/// <summary>
		/// The last date the drag passed over in the all-day area, kept so repeated moves over the
		/// same date can be detected.
		/// </summary>
		internal DateTime LastAllDayEventAreaDragDate;

		/// <summary>
		/// The last time slot under the mouse, kept so repeated moves over the same slot can be
		/// detected.
		/// </summary>
		internal TimeSlotUIElement LastTimeSlot;
		internal System.Collections.ArrayList DuplicatedAppointments;

		// used internally for HoldActions support
		internal System.Collections.ArrayList HoldAppointmentInfo;
		/// <summary>
		/// False until the first time-slot drag message arrives; it marks whether the drag has
		/// entered the time slots yet.
		/// </summary>
		internal bool ReceivedInitialTimeSlotDrag;

		/// <summary>
		/// Returns the AppointmentInfo object associated with the given appointment if it exists.
		/// </summary>
		/// <param name="appt">Source appointment.</param>
		/// <returns>The AppointmentInfo object associated with the appointment if it exists. Null if it does not exist.</returns>
		internal AppointmentInfo GetAppointmentInfo( Appointment appt )
		{
			// HoldAppointmentInfo must be set before this is called or the foreach throws.
			foreach ( AppointmentInfo apptInfo in this.HoldAppointmentInfo )
			{
				// Matching uses Equals on the appointment, so one appointment can only have a
				// single info entry found.
				if ( apptInfo.Appt.Equals( appt ) )
					// If we found a match for the passed in appointment then return it.
					return apptInfo;
			}
			// If we get here then no match was found.
			return null;
		}

		#endregion // Internal Variables
	}

	/// <summary>
	/// This object is used internally during a Appointment drag operation to keep metrics 
	/// about the related Appointments being dragged
	/// </summary>
	internal class AppointmentInfo
	{
		#region Variables
		//=============================================================================
		//				Internal Vars
		//=============================================================================
		internal Appointment Appt;
		/// <summary>
		/// These Original values record the appointment's state when the drag began, so it can be
		/// restored or compared.
		/// </summary>
		internal DateTime OriginalStartDateTime;
		internal DateTime OriginalEndDateTime;
		internal bool OriginalAllDayEvent;
		internal bool OriginalDisplayInAllDayEventArea;
		/// <summary>
		/// Keeps the gap to the primary appointment, so related appointments move by the same
		/// amount.
		/// </summary>
		internal TimeSpan OriginalOffsetFromPrimaryAppointment;
		internal DateTime LastExplicitDate;
		internal bool DatesAdjusted;

		#endregion // Variables
		#region Constructors

		/// <summary>
		/// Initializes a new instance od the AppontmentInfo class.
		/// </summary>
		/// <param name="appt">The appointment being dragged.</param>
		/// <param name="startTime">The original start time of the appointment.</param>
		/// <param name="endTime">The original end time of the appointment.</param>
		/// <param name="allDayEvent">The original all-day event state of the appointment.</param>
		/// <param name="displayInAllDayEventArea">Whether the appointment was originally displayed in the all-day event area.</param>
		/// <param name="originalOffsetFromPrimaryAppointment">The original offset from the primary appointment.</param>
		internal AppointmentInfo( Appointment appt,
			DateTime startTime, DateTime endTime,
			bool allDayEvent, bool displayInAllDayEventArea,
			TimeSpan originalOffsetFromPrimaryAppointment )
		{
			this.Appt = appt;
			this.OriginalStartDateTime = startTime;
			this.OriginalEndDateTime = endTime;
			this.OriginalAllDayEvent = allDayEvent;
			this.OriginalDisplayInAllDayEventArea = displayInAllDayEventArea;
			this.OriginalOffsetFromPrimaryAppointment = originalOffsetFromPrimaryAppointment;
			// Starts at the original start time until the drag gives an explicit date.
			this.LastExplicitDate = startTime;
			this.DatesAdjusted = false;
		}

		#endregion // Constructors
	}
}
