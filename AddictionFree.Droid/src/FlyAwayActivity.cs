/*
 * Shows a full-screen landscape picture with a looping sound, and horizontal swipes step through
 * five picture and sound pairs. DispatchTouchEvent records x on touch-down and compares it on
 * touch-up. A move of more than MIN_DISTANCE steps the index. SetBackground clamps the index and
 * swaps both the image and the MediaPlayer. At most one player is held; it is released before a
 * new one is made and on destroy.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using System;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Resources;

namespace AddictionFree.Droid
{
	[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Landscape)]
	public class FlyAwayActivity : AppCompatActivity
	{
		/// <summary>
		/// Swipe threshold, in the units returned by MotionEvent.GetX.
		/// </summary>
		const int MIN_DISTANCE = 150;
		private float x1, x2;
		private int currentIndex;
		/// <summary>
		/// Item1 is the background drawable and Item2 the raw sound played with it.
		/// </summary>
		private Tuple<int, int>[] images = { Tuple.Create(Resource.Drawable.bg1, Resource.Raw.s1), Tuple.Create(Resource.Drawable.bg2, Resource.Raw.s2), Tuple.Create(Resource.Drawable.bg3, Resource.Raw.s3), Tuple.Create(Resource.Drawable.bg4, Resource.Raw.s4), Tuple.Create(Resource.Drawable.bg5, Resource.Raw.s5) };

		private MediaPlayer audio;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			Window.AddFlags(WindowManagerFlags.KeepScreenOn);
			Window.AddFlags(WindowManagerFlags.Fullscreen);

			SetContentView(Resource.Layout.FlyAway);

			InfoDialogFragment.NewInstance(HomeResources.FlyAwayButton, Misc.FlyAway_Description).Show(SupportFragmentManager, "Fly away description");

			currentIndex = 0;
			SetBackground();
		}

		private void SetBackground()
		{
			// A swipe past either end puts the index back at the bound and returns early, so the
			// current sound keeps playing without a restart. For example, a step right at index 4
			// gives 5, which is reset to 4.
			if (currentIndex > images.Length - 1)
			{
				currentIndex = images.Length - 1;
				return;
			}

			if (currentIndex < 0)
			{
				currentIndex = 0;
				return;
			}

			FindViewById<ImageView>(Resource.Id.backgroundImage).SetImageResource(images[currentIndex].Item1);

			// Releasing the old player first stops two loops from playing at once.
			DisposeAudio();
			audio = MediaPlayer.Create(this, images[currentIndex].Item2);
			audio.Looping = true;
			audio.Start();
		}

		/// <summary>
		/// Swipes are detected at activity level, before child views, and every event is still
		/// passed to the base. A finger moving right gives a positive delta and steps back one
		/// image. For example, down at 100 and up at 300 gives 200, which is over 150, so the
		/// previous image shows.
		/// </summary>
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			switch (e.Action)
			{
				case MotionEventActions.Down:
					x1 = e.GetX();
					break;
				case MotionEventActions.Up:
					x2 = e.GetX();
					float deltaX = x2 - x1;

					if (Math.Abs(deltaX) > MIN_DISTANCE)
					{
						// left or right             
						if (deltaX > 0)
						{
							this.OnSwipeLeft();
						}
						else
						{
							this.OnSwipeRight();
						}
					}
					else
					{
						// A short move clears the stored start point.
						x1 = 0;
					}

					break;
			}

			return base.DispatchTouchEvent(e);
		}

		private void OnSwipeRight()
		{
			currentIndex++;
			SetBackground();
		}

		private void OnSwipeLeft()
		{
			currentIndex--;
			SetBackground();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			DisposeAudio();
		}

		private void DisposeAudio()
		{
			if (audio!=null)
			{
				try
				{
					audio.Stop();
					audio.Dispose();
				}
				catch (Exception) { }
				
				// Cleared even when Stop or Dispose threw, since the catch ignores errors.
				audio = null;
			}
		}
	}
}
