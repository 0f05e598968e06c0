/*
 * Sign-up screen whose button reads the username and two password fields and passes them to
 * ValidateInput. ValidateInput shows a fixed Arabic popup for the first rule that fails.
 */
using AddictionFree.Droid.Code.Helpers;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace AddictionFree.Droid.Code.Activities
{
    [Activity]
    public class SignUpActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_sign_up);

            var signupButton = FindViewById<Button>(Resource.Id.sign_up_button);
            signupButton.Click += SignUp;
        }

        void SignUp(object o, EventArgs e)
        {
            var username = FindViewById<EditText>(Resource.Id.username_text).Text;
            var password1 = FindViewById<EditText>(Resource.Id.password1_text).Text;
            var password2 = FindViewById<EditText>(Resource.Id.password2_text).Text;
            ValidateInput(username, password1, password2);
        }

        /// <summary>
        /// Rules are checked in order and only the first failure is reported: username at least 4
        /// characters, first password at least 6, then both passwords equal. For example, "abc"
        /// fails the first rule, and "abcd" with password "12345" fails the second.
        /// </summary>
        bool ValidateInput(string username, string password1, string password2)
        {
            if (string.IsNullOrWhiteSpace(username) || username.Length < 4)
            {
                AndroidHelpers.DisplayPopup(this, "اسم المستخدم", "يرجى ادخال اسم مستخدم لا يقل عن اربعة حروف");
                return false;
            }

            if (string.IsNullOrWhiteSpace(password1) || password1.Length < 6)
            {
                AndroidHelpers.DisplayPopup(this, "كلمة السر", "يرجى ادخال كلمة سر لا تقل عن ستة حروف");
                return false;
            }

            // Invariant-culture comparison is case-sensitive, so "Secret1" and "secret1" do not
            // match.
            if (!password1.Equals(password2, StringComparison.InvariantCulture))
            {
                AndroidHelpers.DisplayPopup(this, "كلمة السر", "يرجى التأكد من تطابق كلمات السر");
                return false;
            }

            return true;
        }
    }
}
