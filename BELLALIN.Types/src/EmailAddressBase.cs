/*
 * Holds an e-mail address and its display name. An instance can be built empty, copied from
 * another instance, made from separate parts, or parsed from one address string with
 * System.Net.Mail.MailAddress. The DisplayName setter turns null or whitespace into an empty
 * string, and every constructor goes through that setter. ToString renders either the bare address
 * or the quoted name followed by the address in angle brackets.
 */
using System;
using System.Text;
using System.Net.Mail;
using System.Text.RegularExpressions;
using BELLALIN.Types.Common;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BELLALIN.Types
{
    [Serializable]
    public class EmailAddressBase : ICloneable
    {
        protected string address = null;
        protected string displayName = null;

        private static readonly Regex hostReg = new Regex(@"(\w+)\.(\w+)");

        public virtual string DisplayName
        {
            get { return displayName; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    displayName = string.Empty;
                }
                else
                {
                    displayName = value;
                }
            }
        }

        public virtual string Address { get; set; }

        public EmailAddressBase()
        {
            DisplayName = string.Empty;
        }

        public EmailAddressBase(EmailAddressBase srcObj)
            : this()
        {
            // Empty source fields are skipped, which leaves DisplayName empty from this() and
            // Address null.
            if (!String.IsNullOrEmpty(srcObj.DisplayName))
                this.DisplayName = String.Copy(srcObj.DisplayName);

            if (!String.IsNullOrEmpty(srcObj.Address))
                this.Address = String.Copy(srcObj.Address);
        }

        public EmailAddressBase(string displayName, string smtpAddress)
        {
            DisplayName = displayName;
            Address = smtpAddress;
        }

        public EmailAddressBase(string emailAddress)
        {
            // MailAddress throws ArgumentNullException for null, ArgumentException for an empty
            // string and FormatException for an unparseable one. A display name written in the
            // string is taken from there.
            MailAddress ma = new MailAddress(emailAddress, null, Encoding.Unicode);
            DisplayName = ma.DisplayName;
            Address = ma.Address;
        }

        protected String ValidateAddress(String address)
        {
            MailAddress mailAddr = new MailAddress(address);
            // After MailAddress parses the address, the host must contain two word runs joined by
            // a dot. A host like mail.local passes, while a host with no dot throws
            // FormatException. A valid address is returned unchanged.
            bool valid = hostReg.IsMatch(mailAddr.Host);
            if (!valid)
                throw new FormatException("The host of the address has no domain part: " + mailAddr.Host);
            return address;
        }

        public virtual object Clone()
        {
            return new EmailAddressBase(this);
        }

        public override string ToString()
        {
            // The whitespace check keeps empty names out of the quoted form, so only the address
            // is printed.
            if (string.IsNullOrWhiteSpace(DisplayName))
            {
                return string.Format("{0}", Address);
            }
            return string.Format("\"{0}\" <{1}>", DisplayName, Address);
        }
    }
}
