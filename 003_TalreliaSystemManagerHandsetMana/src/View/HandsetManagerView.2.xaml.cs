namespace Talrelia.SystemManager.HandsetManager.View
{
    using Talrelia.SystemManager.HandsetManager.ViewModel;
    
    /// <summary>
    /// The code behind for the HandsetManagerView class. This view deals with the interaction with Handset manager fuctions. 
    /// The datacontext will be set return by the resolver <see cref="HandsetManagerModule.Initialize"/>.
    /// </summary>
    public partial class HandsetManagerView : IHandsetManagerView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HandsetManagerView"/> class.
        /// </summary>
        public HandsetManagerView()
        {
            // Loads the XAML for this view. ViewModel is not set here, so it stays null until
            // whoever creates the view assigns it.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the viewmodel
        /// </summary>
        /// <value>the view model.</value>
        public IHandsetManagerViewModel ViewModel { get; set; }
    }
}
