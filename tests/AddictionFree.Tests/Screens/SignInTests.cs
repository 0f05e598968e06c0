/*
 * Drives the sign-in and sign-up screens through the shared Device, typing into named fields,
 * tapping a button, then checking the top activity or the popup text in the screen dump. Each
 * popup is closed with Back before the next submit, and text typed earlier stays in the fields, so
 * later submits fill only what changes.
 */
using Xunit;

namespace AddictionFree.Tests.Screens
{
    public class SignInTests : ScreenTest
    {
        /// <summary>
        /// Types the pairs in order, then taps; with no pairs the button is tapped on an empty
        /// form.
        /// </summary>
        void Submit(string button, params (string Field, string Text)[] fields)
        {
            foreach (var (field, text) in fields)
            {
                Device.Type(field, text);
            }
            Device.Tap(button);
        }

        [Fact]
        public void KnownAccountSignsInToHome()
        {
            Device.Start("SignInActivity");
            Submit("sign_in_button", ("username_text", "reader"), ("password1_text", "clean2024"));
            Assert.Equal("HomeActivity", TopName);
        }

        [Fact]
        public void EmptyFieldsAndAnUnknownAccountShowTheirPopups()
        {
            Device.Start("SignInActivity");
            Submit("sign_in_button");
            Assert.Contains("message \"يرجى ادخال اسم المستخدم\"", Device.Screen());

            Device.Back();
            Submit("sign_in_button", ("username_text", "reader"));
            Assert.Contains("message \"يرجى ادخال كلمة السر\"", Device.Screen());

            Device.Back();
            // Username "reader" is still filled in, so only the password differs from the known
            // "clean2024", giving the unknown-account popup while SignInActivity stays on top.
            Submit("sign_in_button", ("password1_text", "clean2025"));
            Assert.Contains("message \"يرجى التأكد من اسم المستخدم و كلمة السر\"", Device.Screen());
            Assert.Equal("SignInActivity", TopName);
        }

        [Fact]
        public void SignUpShowsThePopupOfEachRuleInTurn()
        {
            Device.Start("SignUpActivity");
            // Each submit breaks one rule: a three-letter username, a five-letter password, then
            // passwords differing only by case; the last submit corrects password2, so no dialog
            // appears.
            Submit("sign_up_button", ("username_text", "sam"), ("password1_text", "freshstart"), ("password2_text", "freshstart"));
            Assert.Contains("message \"يرجى ادخال اسم مستخدم لا يقل عن اربعة حروف\"", Device.Screen());

            Device.Back();
            Submit("sign_up_button", ("username_text", "samir"), ("password1_text", "fresh"), ("password2_text", "fresh"));
            Assert.Contains("message \"يرجى ادخال كلمة سر لا تقل عن ستة حروف\"", Device.Screen());

            Device.Back();
            Submit("sign_up_button", ("password1_text", "freshstart"), ("password2_text", "freshStart"));
            Assert.Contains("message \"يرجى التأكد من تطابق كلمات السر\"", Device.Screen());

            Device.Back();
            Submit("sign_up_button", ("password2_text", "freshstart"));
            Assert.DoesNotContain("dialog", Device.Screen());
        }
    }
}
