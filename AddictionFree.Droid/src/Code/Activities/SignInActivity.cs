/*
 * Sign-in screen: on click it reads the username and password, checks that neither is blank, and
 * awaits ServerMock.SignIn. It shows a fixed Arabic popup when sign-in fails and starts
 * HomeActivity when it succeeds.
 */
using AddictionFree.Droid.Code.Helpers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace AddictionFree.Droid.Code.Activities
{
    [Activity]
    public class SignInActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_sign_in);

            var signinButton = FindViewById<Button>(Resource.Id.sign_in_button);
            signinButton.Click += SignIn;
        }

        /// <summary>
        /// Declared async void because it is a click handler. The popup or navigation runs after
        /// the awaited sign-in call completes.
        /// </summary>
        async void SignIn(object o, EventArgs e)
        {
            var username = FindViewById<EditText>(Resource.Id.username_text).Text;
            var password = FindViewById<EditText>(Resource.Id.password1_text).Text;
            if (ValidateInput(username, password))
            {
                bool signInSucceeded = await ServerMock.SignIn(username, password);
                if (!signInSucceeded)
                {
                    AndroidHelpers.DisplayPopup(this, "لم يتم العثور على الحساب", "يرجى التأكد من اسم المستخدم و كلمة السر");
                }
                else
                {
                    Intent intent = new Intent(this, typeof(HomeActivity));
                    StartActivity(intent);
                }
            }
        }

        /// <summary>
        /// Username is checked before password, and only the first failure gets a popup.
        /// Whitespace-only text counts as empty.
        /// </summary>
        bool ValidateInput(string username, string password)
        {
            if (string.IsNullOrWhiteSpace(username))
            {
                AndroidHelpers.DisplayPopup(this, "اسم المستخدم", "يرجى ادخال اسم المستخدم");
                return false;
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                AndroidHelpers.DisplayPopup(this, "كلمة السر", "يرجى ادخال كلمة السر");
                return false;
            }
            return true;
        }
    }
}
