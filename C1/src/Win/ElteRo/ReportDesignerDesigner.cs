using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Report;
using System.ComponentModel;
using C1.Xml.Resources;
using C1.Util.Localization;


namespace C1.Win.ElteRo
{
    /// <summary>
    /// This class extends the ControlDesigner class to create
    /// a designer for the report designer control.
    /// </summary>
    internal class ReportDesignerDesigner : ControlDesigner
    {
        /// <summary>
        /// Called by the VS.NET design-time environment (through the component's designer)
        /// when it is time to set the initial value of the component's properties.
        /// </summary>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // Let the base class do its initialization first.
            base.Initialize(component);
            // Add AboutBox verb to the list of verbs.
            string sAboutElteRo = StringLocalizer.GetValue("About ElteRo...");
            // The verb is added after base.Initialize so that this.Verbs and this.Component
            // already refer to the initialized designer; the caption comes from StringLocalizer,
            // so the menu text follows the localized resource.
            this.Verbs.Add(new DesignerVerb(sAboutElteRo, new System.EventHandler(this.ShowAboutBox)));
        }

        /// <summary>
        /// Handler for the designer verb; sender and event args are not used.
        /// </summary>
        void ShowAboutBox(object sender, System.EventArgs e)
        {
            ProviderInfo.ShowAboutBox(this.Component);
        }
    }
}
