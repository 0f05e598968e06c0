/*
 * Shows an image that toggles between fitting the view and three times that fit, zooming about a
 * given point. m_Scale, m_X and m_Y hold the scale and offset, and Apply builds the matrix from
 * them. Touches reach the gesture detector only while a drawable is set.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace SampleScaleImage
{
	public class ScaleImageView : ImageView
	{
		const float MaxScale = 3f;

		readonly Matrix m_Matrix = new Matrix();
		GestureDetector m_GestureDetector;
		float m_Scale;
		float m_X;
		float m_Y;

		public ScaleImageView(Context context) : base(context)
		{
			Init(context);
		}

		public ScaleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Init(context);
		}

		void Init(Context context)
		{
			m_GestureDetector = new GestureDetector(context, new ScaleImageViewGestureDetector(this));
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			return Drawable != null && m_GestureDetector.OnTouchEvent(e);
		}

		public void MaxZoomTo(int x, int y)
		{
			var fitScale = Math.Min((float)Width / Drawable.IntrinsicWidth, (float)Height / Drawable.IntrinsicHeight);
			if (m_Scale == 0)
			{
				SetScaleType(ScaleType.Matrix);
				m_Scale = fitScale;
				Cutting();
			}

			var scale = m_Scale < fitScale * MaxScale ? fitScale * MaxScale : fitScale;
			// Keeps the image point under (x, y) still: going from scale 1 to 3 with x = 100 and
			// m_X = 0 gives m_X = 100 - 100 * 3 = -200.
			m_X = x - (x - m_X) * scale / m_Scale;
			m_Y = y - (y - m_Y) * scale / m_Scale;
			m_Scale = scale;
			Apply();
		}

		public void Cutting()
		{
			m_X = Clamp(m_X, Width - Drawable.IntrinsicWidth * m_Scale);
			m_Y = Clamp(m_Y, Height - Drawable.IntrinsicHeight * m_Scale);
			Apply();
		}

		static float Clamp(float translation, float room)
		{
			// Centres an image smaller than the view. Otherwise it keeps the offset within [room,
			// 0], so no gap shows at either edge.
			return room > 0 ? room / 2 : Math.Max(room, Math.Min(translation, 0));
		}

		void Apply()
		{
			m_Matrix.SetScale(m_Scale, m_Scale);
			m_Matrix.PostTranslate(m_X, m_Y);
			ImageMatrix = m_Matrix;
		}
	}
}
