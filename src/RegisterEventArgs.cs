/*
 * Event data for a registration: the username and password are fixed at construction through
 * private setters, and RegisterSuccessfull stays writable so that a handler can report the outcome
 * on the same object.
 */
using System;

namespace Sollano.WBM.Controls
{
    public class RegisterEventArgs : EventArgs
    {
        private string username;
        private string passwort;
        private bool registerSuccessfull;

        public RegisterEventArgs(string username, string password)
        {
            this.UsernameSetter(username);
            this.PasswordSetter(password);
        }

        public string Username
        {
            get { return this.username; }
        }

        private void UsernameSetter(string username)
        {
            this.username = username;
        }

        public string Password
        {
            get { return this.passwort; }
        }

        private void PasswordSetter(string password)
        {
            this.passwort = password;
        }

        /// <summary>
        /// This is the only writable member, and it starts false until a handler sets it.
        /// </summary>
        public bool RegisterSuccessfull
        {
            get { return this.registerSuccessfull; }
            set { this.registerSuccessfull = value; }
        }
 
    }
}
