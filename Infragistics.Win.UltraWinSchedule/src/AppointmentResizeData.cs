using System;
using System.Security.Permissions;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// This structure maintains all the relevant information about an appointment while it is being resized.
	/// </summary>
	internal class AppointmentResizeData
	{
		#region Private Variables
		#region References

		/// <summary>
		/// Null whenever no resize is active; EndResize clears it.
		/// </summary>
		private Appointment appointment = null;

		#endregion // References
		#region Primitives

		/// <summary>
		/// Kept so a resize can be compared against, or returned to, the times the appointment had
		/// when it began.
		/// </summary>
		private DateTime originalApptStartTime;
		private DateTime originalApptEndTime;
		/// <summary>
		/// Compared with the current span on each mouse move, so the appointment is only changed
		/// when the span actually differs.
		/// </summary>
		private int lastTotalTimeSlotsSpanned = 0;
		private bool resizing = false;
		/// <summary>
		/// Defaults to bottom, so a fresh instance reports a bottom-edge resize until StartResize
		/// sets it.
		/// </summary>
		private bool resizingFromBottom = true;
		/// <summary>
		/// The edge that stays fixed while the other edge follows the mouse.
		/// </summary>
		private int pivotTimeSlotOverallPosition = 0;

		#endregion // Primitives
		#endregion // Private Variables

		#region Constructor

		/// <summary>
		/// Initializes a new AppointmentResizeData instance.
		/// </summary>
		internal AppointmentResizeData()
		{
		}

		#endregion // Constructor

		#region Internal Methods
		#region StartResize

		/// <summary>
		/// Sets all the necessary information about the specified appointment resize.
		/// </summary>
		/// <param name="resizingFromBottom">Set to true if the user is dragging the bottom edge of the appointment, or false if the user is dragging the top edge of the appointment.</param>
		/// <param name="appointment">The appointment object being resized.</param>
		/// <param name="pivotTimeSlotOverallPosition">The starting or ending position of the appointment, based on whether the user is dragging the top or bottom edge of the appointment.</param>
		internal void StartResize( bool resizingFromBottom, Appointment appointment, int pivotTimeSlotOverallPosition )
		{
			this.resizing = true;
			this.resizingFromBottom = resizingFromBottom;
			this.appointment = appointment;
			// Both times are copied before any change so the starting state is kept.
			this.originalApptStartTime = appointment.StartDateTime;
			this.originalApptEndTime = appointment.EndDateTime;
			this.pivotTimeSlotOverallPosition = pivotTimeSlotOverallPosition;
		}

		#endregion // StartResize
		#region EndResize

		/// <summary>
		/// Clears all the information set when StartResize was called.
		/// </summary>
		internal void EndResize()
		{
			// The original times, pivot and last span are left as they were; only the active flag
			// and the appointment are cleared.
			this.resizing = false;
			this.appointment = null;
		}

		#endregion // EndResize
		#endregion // Internal Methods

		#region Internal Properties
		#region Appointment

		/// <summary>
		/// Returns the appointment object associated with appointment resize data.
		/// </summary>
		internal Appointment Appointment
		{
			get
			{
				return this.appointment;
			}
		}

		#endregion // Appointment
		#region LastTotalTimeSlotsSpanned

		/// <summary>
		/// Gets/sets the number of time slots spanned during the last MouseMove event.
		/// </summary>
		internal int LastTotalTimeSlotsSpanned
		{
			get
			{ 
				return this.lastTotalTimeSlotsSpanned;
			}
			set
			{ 
				this.lastTotalTimeSlotsSpanned = value;
			}
		}

		#endregion // LastTotalTimeSlotsSpanned
		#region Resizing

		/// <summary>
		/// Returns true the the user is currently resizing an appointment.
		/// </summary>
		internal bool Resizing
		{
			get
			{ 
				return this.resizing; 
			}
		}

		#endregion // Resizing
		#region ResizingFromBottom

		/// <summary>
		/// Returns true if the user is resizing the appointment by the bottom border, false
		/// if the user resizing by the top border.
		/// </summary>
		internal bool ResizingFromBottom
		{
			get
			{
				return this.resizingFromBottom;
			}
		}

		#endregion // ResizingFromBottom
		#region OriginalAppointmentStartTime

		/// <summary>
		/// Returns the original start time of the appointment when the resizing process began.
		/// </summary>
		internal DateTime OriginalAppointmentStartTime
		{
			get
			{
				return this.originalApptStartTime;
			}
		}

		#endregion // OriginalAppointmentStartTime
		#region OriginalAppointmentEndTime

		/// <summary>
		/// Returns the original end time of the appointment when the resizing process began.
		/// </summary>
		internal DateTime OriginalAppointmentEndTime
		{
			get
			{
				return this.originalApptEndTime;
			}
		}

		#endregion // OriginalAppointmentEndTime
		#region PivotTimeSlotOverallPosition

		/// <summary>
		/// The time slot from which resizing is occurring in Timekeeping Minutes.
		/// </summary>
		internal int PivotTimeSlotOverallPosition
		{
			get
			{ 
				return this.pivotTimeSlotOverallPosition;
			}
		}

		#endregion // PivotTimeSlotOverallPosition
		#endregion // Internal Properties
	}
}
