/*
 * Serves the terms-of-use page inside LoginLayout by writing a fixed header and body into the
 * render tree, with an optional info alert ahead of the header. The render path wraps the alert
 * and header in a row div and a column div, closes both, and then adds the body as a sibling.
 * Separately, first initialization awaits the injected authentication state provider and stores
 * whether the current user is authenticated. Both markup constants go in as raw HTML; the only
 * text encoded for display is the message field.
 */
using System.Threading.Tasks;
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace VelraTo.Client.Pages.Customer.Policies
{
    /// <summary>
    /// LoginLayout supplies the surrounding page chrome. The Route attribute registers this path
    /// with the router, so navigating to it creates this component as the page.
    /// </summary>
    [Layout(typeof(LoginLayout))]
    [Route("/user/policy/terms")]
    public class PolicyTermsOfUse : ComponentBase
    {
        /// <summary>
        /// Header block shown inside the column div. As a verbatim string, doubled quotes become
        /// single quotes in the output. The newlines and indentation are part of the constant but
        /// collapse as HTML whitespace.
        /// </summary>
        private const string HeaderMarkup = @"<div class=""jumbotron"">
            <h1 class=""display-4"">ClockWork Portal Terms of Use</h1>
            
        </div>
    ";

        /// <summary>
        /// Full terms text as one constant, added after the wrapper divs close. Because
        /// AddMarkupContent inserts it without parsing or encoding, an unbalanced tag or a single
        /// undoubled quote here would either fail to compile or spill into the surrounding layout.
        /// Keep every attribute quote doubled.
        /// </summary>
        private const string BodyMarkup = @"<div style=""padding-top: 0; padding-bottom: 18px;"" class=""row"">
    <div class=""col-md-8 offset-md-2 shadow"" style=""padding-top: 36px;"">

        <h2>1. ACCEPTANCE.</h2>
        <p>Your use of the ClockWork Portal (""Portal"") is governed by these Terms of Use (""TOU"").  MitaLix Computer Solutions, Inc. and MitaLix USA (""MitaLix"") reserve the right to update these TOU at any time without notice to you.  The most current version of these TOU can be found at the hypertext link located on the Portal home page.  You may only access or use the Portal if you agree to these terms.  <b>If you do not agree do not access or use the Portal.</b></p>

        <h2>2. ACCEPTABLE USE.</h2>

        Portal Services (""Services"" or in the case of an individual service, ""Service"") includes any Service that links to these TOU.  When using the Services you may not:

        <ol>
            <li>Use the Services in a way that is against applicable law.</li>
            <li>Use the Services in a way that could harm them or impair anyone else's use of them.</li>
            <li>Falsify any email header information or in any way misrepresent your identity.</li>
            <li>Use the Services to trasmit, distribute, or deliver any unsolicited bulk or unsolicited commercial e-mail (i.e. spam).</li>
            <li>Remove, modify, or tamper with any regulatory or legal notice or link that is incorporated into the Services.</li>
        </ol>

        <p>Additionally:</p>

        <ol>
            <li>MitaLix is not responsible for the content of any user-created posting, listing or message.  The decision to view content or engage with others is yours.  We advise you to use your judgement.</li>
            <li>You are responsible for protecting your computer against interference, spyware or viruses that may be encountered for downloaded items from the Service.  We recommend that you install a virus protection program on your computer and keep it up to date.</li>
            <li>Information you provide or upload to the Services may be stored outside of the country in which you reside.</li>
        </ol>

        <h2>3. ACCOUNT, PASSWORD AND SECURITY.</h2>

        <p>You agree to keep your password(s) and any other information that may reasonable be used to gain access to your account (""Passwords"") confidential and not to share your Passwords with anyone.  You agree not to allow anyone else to use the Portal under your login or account.</p>

        <p>You agree to carefully select your Passwords so that it cannot be reasonably guessed, including refraining from using any of the following of yourself or of your relatives: name, dates of birth, telephone numbers, addresses, username, account number, credit card number, numbers on pieces of identifications, any password that you use for any other service, or any other passwords that may be reasonable guessed.</p>

        <h2>4. PRIVACY.</h2>

        <p>Please read the <a href=""user/policy/privacy"">Privacy notice</a> for information about MitaLix's collection and use of your personal information. The Services may be governed by their own privacy statement(s), as referenced in the applicable agreements and sign-up processes specific to each Service.</p>

        <h2>5. COMMUNITIES.</h2>

        The Portal contains a link to suggestion box services, and/or other message or communication facilities designed to enable you to communicate with others (each a ""Communication Service"" and collectively ""Communication Services""). You agree to use the Communication Services only to post, send and receive messages and material that are proper and, when applicable, related to the particular Communication Service. By way of example, and not as a limitation, you agree that when using the Communication Services, you will not:

        <ul>
            <li>Use the Communication Services in connection with surveys, contests, pyramid schemes, chain letters, junk email, spamming or any duplicative or unsolicited messages (commercial or otherwise).</li>
            <li>Defame, abuse, harass, stalk, threaten or otherwise violate the legal rights (such as rights of privacy and publicity) of others.</li>
            <li>Publish, post, upload, distribute or disseminate any inappropriate, profane, defamatory, obscene, indecent or unlawful topic, name, material or information.</li>
            <li>Upload, or otherwise make available, files that contain images or photographs.</li>
            <li>Upload or otherwise make available, software or other material protected by intellectual property laws, including, by way of example, and not as limitation, copyright or trademark laws (or by rights of privacy or publicity) unless you own or control the rights thereto or have received all necessary consent to do the same.</li>
            <li>Use any material or information, which are made available through the Communication Services in any manner that infringes any copyright, trademark, patent, trade secret, or other proprietary right of any party.</li>
            <li>Upload files that contain viruses, Trojan horses, worms, time bombs, cancelbots, corrupted files, or any other similar software or programs that may damage the operation of another's computer or property of another.</li>
            <li>Advertise or offer to sell or buy any goods or services for any business purpose, unless such Communication Services specifically allows such messages.</li>
            <li>Download any file posted by another user of a Communication Service that you know, or reasonably should know, cannot be legally reproduced, displayed, performed, and/or distributed in such manner.</li>
            <li>Falsify or delete any copyright management information, such as author attributions, legal or other proper notices or proprietary designations or labels of the origin or source of software or other material contained in a file that is uploaded.</li>
            <li>Restrict or inhibit any other user from using and enjoying the Communication Services.</li>
            <li>Violate any code of conduct or other guidelines which may be applicable for any particular Communication Service.</li>
            <li>Harvest or otherwise collect information about others, including e-mail addresses.</li>
            <li>Violate any applicable laws or regulations.</li>
            <li>Create a false identity for the purpose of misleading others.</li>
            <li>Use, download or otherwise copy, or provide (whether or not for a fee) to a person or entity any directory of users of the Portal or other user or usage information or any portion thereof. </li>
        </ul>

        <p>MitaLix has no obligation to monitor the Communication Services. However, MitaLix reserves the right to review materials posted to the Communication Services and to remove any materials in its sole discretion. MitaLix reserves the right to terminate your access to any or all of the Communication Services at any time, without notice, for any reason whatsoever.</p>

        <p>MitaLix reserves the right at all times to disclose any information as MitaLix deems necessary to satisfy any applicable law, regulation, legal process or governmental request, or to edit, refuse to post or to remove any information or materials, in whole or in part, in MitaLix's sole discretion.</p>

        <p>Always use caution when giving out any personally identifiable information about yourself or your children in any Communication Services. MitaLix does not control or endorse the content, messages or information found in any Communication Services and, therefore, MitaLix specifically disclaims any liability with regard to the Communication Services and any actions resulting from your participation in any Communication Services. Managers and hosts are not authorized MitaLix spokespersons, and their views do not necessarily reflect those of MitaLix.</p>

        <p>Materials uploaded to the Communication Services may be subject to posted limitations on usage, reproduction and/or dissemination; you are responsible for adhering to such limitations if you download the materials.</p>

        <h2>6. COPYRIGHT AND INTELLECTUAL PROPERTY.</h2>

        <p>MitaLix or its suppliers retain all right, title and interest in and to the Portal, including all copyrights, patents, trade secrets, trademarks and other intellectual property rights. MitaLix reserves all rights not expressly granted. These TOU do not grant or imply any rights to any MitaLix or supplier trademarks, trade names or logos. </p>

        <h2>7. IDEA SUBMISSION POLICY.</h2>

        <p>The Portal may allow submission of ideas for product enhancements, processes, new advertising campaigns, new promotions, new or improved products or technologies, materials, marketing plans or new product names (""Submissions"").</p>

        <p>You agree that:</p>
        <ol>
            <li>Your Submissions and their contents will automatically become the property of MitaLix, without any compensation to you.</li>
            <li>MitaLix may use or redistribute the submissions and their contents for any purpose and in any way.</li>
            <li>There is no obligation for MitaLix to review the Submissions.</li>
            <li>There is no obligation to keep any Submissions confidential.</li>
        </ol>

        <h2>8. ELECTRONIC COMMUNICATIONS.</h2>

        <ul>
            <li>When you visit the Portal or send e-mail to MitaLix, you are communicating with us electronically.  You consent to receive communications from us electronically.  We will communicate with you by e-mail or by posting notices on the Portal.  You agree that all agreements, notices, disclosures, and other communications that we provide to you electronically satisfy any legal requirement that such communications be in writing.</li>
            <li>Your visit to the Portal, email, suggestion submissions and other communications sent over the Internet are not secure and may be lost, intercepted, or altered.  Except where another written agreement with us says otherwise, you agree that MitaLix are under no obligation to accept or act on any instructions you provide to MitaLix by email.</li>
            <li>You will not record your Passwords electronically on your computer in any way, and you will not store your Passwords near your computer.</li>
            <li>If your Passwords become lost, stolen or known or if you suspect your Passwords might have become lost, stolen or known, then you agree to immediately take all reasonable measures to ensure that others will not have access to your account, including changing your Passwords or notifying MitaLix.  MitaLix will not be liable for any improper or unauthorized use of your account.</li>
        </ul>


    </div>
</div>";

        /// <summary>
        /// Optional notice text for the alert. The render method checks it for null only, so null
        /// hides the alert while any other value, even an empty string, produces the alert div.
        /// </summary>
        string _message;

        /// <summary>
        /// Holds the authentication result from OnInitializedAsync. The initializer false is what
        /// any render sees before the awaited state arrives, and it is also the value kept when the
        /// user or identity is missing.
        /// </summary>
        bool _isLoggedIn = false;

        /// <summary>
        /// Filled by the framework's property injection after the constructor runs, so it is still
        /// null inside a constructor and only usable from lifecycle methods onward.
        /// </summary>
        [Inject]
        private NavigationManager navManager { get; set; }

        /// <summary>
        /// Provides the current user's authentication state. Injection requires a registered
        /// implementation; if none is registered, the framework fails while creating the component
        /// instead of leaving this null.
        /// </summary>
        [Inject]
        private AuthenticationStateProvider authStateProvider { get; set; }

        /// <summary>
        /// Builds the tree by hand instead of from a template. The order is: open the row, open the
        /// column, add the optional alert, add the header, close the column, close the row, then
        /// add the body. Every OpenElement needs a matching CloseElement in reverse order, or the
        /// frames nest wrongly.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each sequence number is a literal tied to its source position. The diffing step
            // compares frames by these numbers between renders, so they must stay constant and
            // increase down the method; computing them at run time would defeat that matching.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            // Nested inside the row opened above; the offset class centres the column within the
            // row.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-lg-8 offset-lg-2");
            // The alert uses sequences 4 to 6 even when skipped, so the header keeps number 7
            // either way. For example, if _message changes from null to "Updated", the diff
            // inserts frames 4 to 6 and leaves 7 and 8 matched as before.
            if (_message != null)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "alert alert-info");
                // AddContent treats the message as text and encodes it. A message such as
                // <b>Hi</b> would appear with its angle brackets visible rather than as bold text.
                builder.AddContent(6, _message);
                builder.CloseElement();
            }
            // Raw insertion: the header constant becomes literal DOM inside the column div, after
            // the alert if there is one.
            builder.AddMarkupContent(7, HeaderMarkup);
            // The first close ends the column div and the second ends the row div, so the header
            // and alert stay inside both.
            builder.CloseElement();
            builder.CloseElement();
            // Added outside both wrapper divs, so the body's own row and column classes set its
            // layout rather than inheriting the outer column width.
            builder.AddMarkupContent(8, BodyMarkup);
        }

        /// <summary>
        /// Called once when the component is first initialized. Because it awaits, the framework
        /// may render once with _isLoggedIn still false and then render again when the task
        /// completes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Any exception from the provider leaves this method at this await, so the field keeps
            // its earlier value and the base call below does not run.
            var authState = await authStateProvider.GetAuthenticationStateAsync();
            // Each null-conditional step stops at a null User or Identity and yields null, which
            // ?? converts to false; only an identity reporting IsAuthenticated true sets the field
            // to true.
            _isLoggedIn = authState.User?.Identity?.IsAuthenticated ?? false;

            // The base call is made after the field is set, so the whole method finishes only once
            // both awaits are done.
            await base.OnInitializedAsync();
        }
    }
}
