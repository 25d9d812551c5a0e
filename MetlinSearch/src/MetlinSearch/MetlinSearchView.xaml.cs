using System.Windows;
using System.Windows.Controls;

namespace MetlinSearch
{
    /// <summary>
    /// Interaction logic for MetlinSearchView.xaml
    /// </summary>
    public partial class MetlinSearchView : UserControl
    {
        /// <summary>
        /// The view model is held in a dependency property. XAML bindings without their own source
        /// resolve against DataContext, so the engine sets the same view model there too.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MetlinSearchViewModel), typeof(MetlinSearchView), new UIPropertyMetadata(null));

        public MetlinSearchView()
        {
            InitializeComponent();
        }

        public MetlinSearchViewModel ViewModel
        {
            get { return (MetlinSearchViewModel) GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
    }
}
