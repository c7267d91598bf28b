using BelbeRio.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucScaning.xaml
    /// </summary>
    public partial class ucScaning : UserControl
    {
        public ucScaning()
        {
            InitializeComponent();
        }

        #region OnLoaded
        /// <summary>
        /// Empty handler; no setup runs on load.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region InitControls

        /// <summary>
        /// Shows sLabel as the title of the list.
        /// </summary>
        public void InitControls(string sLabel = null)
        {
            lblScan.Text = sLabel;
        }
        #endregion

        #region Animation

        // Function to animate the movement of the user control
        internal void AnimationMoveUserControl()
        {
            // FindResource throws if no "moveIn" resource is reachable from this control; the
            // catch logs it and the animation is skipped.
            try
            {
                // It finds the movement effect for the control
                Storyboard storyboardMoveScanFile = (Storyboard)FindResource(resourceKey: "moveIn");

                // Initializes the animation transition
                storyboardMoveScanFile.Begin(this);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Método AnimationMoveUserControl! en la clase ucScaning.", ex);
            }
        }
        #endregion
    }
}
