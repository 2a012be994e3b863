/*
 * Declares a sign-in class whose constructor does nothing.
 */
namespace Core
{
    internal class SignInForm

    {
             #region Methods

        public SignInForm()
        {
        }

        #endregion Methods
    }
}
