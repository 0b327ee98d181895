/*
 * A WPF user control in which each button click handler passes its own fixed key string to a
 * caller-assigned callback.
 */
namespace Pelreza.RuntimeAnalyzer.Contents
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class AppChooserControl : UserControl
    {
        public AppChooserControl()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Assign this before any button is clicked, because the handlers call it without a null
        /// check and an unset callback throws NullReferenceException.
        /// </summary>
        public Action<string> OnSelectionChanged { get; set; }

        private void OnPerformanceSamplingClick(object sender, RoutedEventArgs e) => this.OnSelectionChanged("PerformanceSampling");

        private void OnPerformanceInstrumentationClick(object sender, RoutedEventArgs e) => this.OnSelectionChanged("PerformanceInstrumentation");

        /// <summary>
        /// The keys need not match the handler names; for example, the memory profiler click sends
        /// "Memory".
        /// </summary>
        private void OnMemoryProfilerClick(object sender, RoutedEventArgs e) => this.OnSelectionChanged("Memory");

        private void OnSystemEventTrackerClick(object sender, RoutedEventArgs e) => this.OnSelectionChanged("SystemEvents");

        private void OnExceptionTrackerClick(object sender, RoutedEventArgs e) => this.OnSelectionChanged("Exceptions");
    }
}
