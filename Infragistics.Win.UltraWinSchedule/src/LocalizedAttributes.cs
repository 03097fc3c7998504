using System;
using System.ComponentModel;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>A description read from the library's string resources by its key (the key itself when it has no entry).</summary>
	[AttributeUsage( AttributeTargets.All )]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool localized;

		public LocalizedDescriptionAttribute( string key ) : base( key ) { }

		public override string Description
		{
			get
			{
				if ( !this.localized )
				{
					this.localized = true;
					this.DescriptionValue = SR.GetString( typeof( LocalizedDescriptionAttribute ).Assembly, base.Description );
				}
				return base.Description;
			}
		}
	}

	/// <summary>A category read from the library's string resources by its key.</summary>
	[AttributeUsage( AttributeTargets.All )]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute( string key ) : base( key ) { }

		protected override string GetLocalizedString( string value )
		{
			return SR.GetString( typeof( LocalizedCategoryAttribute ).Assembly, value );
		}
	}
}
