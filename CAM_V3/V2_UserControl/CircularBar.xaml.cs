/*
 * Draws a circular progress ring by rotating two cover bars over a coloured ring. SetPercentage
 * clamps its input to 0–100. Up to 50 it rotates only the left cover, by percent × 3.6 degrees.
 * Above 50 it hides the left cover, shows the left half ring and rotates the right cover by
 * (percent − 50) × 3.6. InitializeCircularBar resets everything to the empty state, and any
 * exception in these methods is posted as a warning stack trace to GlobalMessageQueue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
	/// <summary>
	/// CircularBar.xaml에 대한 상호 작용 논리
	/// </summary>

	public partial class CircularBar : UserControl
	{
		#region Member object

		/// <summary>
		/// Scratch reference that each loop reuses for the first RotateTransform it finds; no
		/// method relies on its value from an earlier call.
		/// </summary>
		System.Windows.Media.RotateTransform _rotation = null;

		#endregion

		#region Constructor

		public CircularBar()
		{
			InitializeComponent();
		}
		#endregion

		#region Public Function
		/// <summary>
		/// Produces the same state as SetPercentage(0): the left half ring is hidden, both covers
		/// are shown and both rotations are 0. The casts expect each cover's RenderTransform to be
		/// a TransformGroup, and a failed cast is reported as a warning.
		/// </summary>
		public void InitializeCircularBar()
		{
			HalfCircularPartLeft.Visibility = Visibility.Hidden;

			EmptyCoverBarLeft.Visibility = Visibility.Visible;
			EmptyCoverBarRight.Visibility = Visibility.Visible;

			try
			{
				foreach (Transform transform in ((TransformGroup)EmptyCoverBarLeft.RenderTransform).Children)
				{
					_rotation = transform as RotateTransform;
					if (_rotation != null)
					{
						_rotation.Angle = 0;
						break;
					}
				}

				foreach (Transform transform in ((TransformGroup)EmptyCoverBarRight.RenderTransform).Children)
				{
					_rotation = transform as RotateTransform;
					if (_rotation != null)
					{
						_rotation.Angle = 0;

						break;
					}
				}
			}
			catch (Exception err)
			{
				GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.WARNING);
			}
		}

		/// <summary>
		/// Applies the AccentColorBrush resource now and also registers, keyed by this control,
		/// lambdas that repeat the same lookup.
		/// </summary>
		public void ChangeBarColor()
		{
			CircularColorBar.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
			AccentColorActionBucket.PushAction(this, () => CircularColorBar.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]);
			CircularColorBarLeft.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
			AccentColorActionBucket.PushAction(this, () => CircularColorBarLeft.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]);
		}
		/// <summary>
		/// Builds new brushes on every call and registers nothing with AccentColorActionBucket.
		/// </summary>
		public void ChangeBarColor(byte r, byte g, byte b)
		{
			var color = System.Windows.Media.Color.FromRgb(r, g, b);
			CircularColorBar.Background = new SolidColorBrush(color);
			CircularColorBarLeft.Background = new SolidColorBrush(color);
		}
		public void SetPercentage(double percent)
		{
			try
			{
				// Clamping keeps each cover's rotation within 0–180 degrees.
				if (percent > 100)
					percent = 100;
				else if (percent < 0)
					percent = 0;

				// For example, 75 gives the right cover (75 − 50) × 3.6 = 90 degrees, while
				// HalfCircularPartLeft fills the left half.
				if (percent > 50) //half degree
				{
					HalfCircularPartLeft.Visibility = Visibility.Visible;

					EmptyCoverBarLeft.Visibility = Visibility.Hidden;
					EmptyCoverBarRight.Visibility = Visibility.Visible;

					foreach (Transform transform in ((TransformGroup)EmptyCoverBarRight.RenderTransform).Children)
					{
						_rotation = transform as RotateTransform;
						if (_rotation != null)
						{
							_rotation.Angle = (percent - 50) * 3.6;

							break;
						}

					}
				}
				else
				{
					// The right cover is reset to 0 so that dropping from above 50 leaves no
					// leftover rotation. For example, 30 rotates the left cover to 108 degrees.
					HalfCircularPartLeft.Visibility = Visibility.Hidden;

					EmptyCoverBarLeft.Visibility = Visibility.Visible;
					EmptyCoverBarRight.Visibility = Visibility.Visible;

					foreach (Transform transform in ((TransformGroup)EmptyCoverBarRight.RenderTransform).Children)
					{
						_rotation = transform as RotateTransform;
						if (_rotation != null)
						{
							_rotation.Angle = 0;
							break;
						}
					}

					foreach (Transform transform in ((TransformGroup)EmptyCoverBarLeft.RenderTransform).Children)
					{
						_rotation = transform as RotateTransform;
						if (_rotation != null)
						{
							_rotation.Angle = percent * 3.6;

							break;
						}
					}
				}
			}
			catch (Exception err)
			{
				GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.WARNING);
			}
		}
		#endregion
	}
}
