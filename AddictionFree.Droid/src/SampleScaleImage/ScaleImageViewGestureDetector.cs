/*
 * Gesture listener for a ScaleImageView: a double tap zooms to the maximum at the tapped point and
 * then calls Cutting. OnDown returns true so that later gesture events are delivered.
 */
using Android.Views;

namespace SampleScaleImage
{
	public class ScaleImageViewGestureDetector : GestureDetector.SimpleOnGestureListener
	{
		readonly ScaleImageView m_ScaleImageView;

		public ScaleImageViewGestureDetector(ScaleImageView imageView)
		{
			m_ScaleImageView = imageView;
		}

		public override bool OnDown(MotionEvent e)
		{
			return true;
		}

		public override bool OnDoubleTap(MotionEvent e)
		{
			m_ScaleImageView.MaxZoomTo((int)e.GetX(), (int)e.GetY());
			m_ScaleImageView.Cutting();

			return true;
		}
	}
}
