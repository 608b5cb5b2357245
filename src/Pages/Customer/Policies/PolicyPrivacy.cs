/*
 * Serves the privacy policy page inside LoginLayout by writing two fixed HTML blocks into the
 * render tree, with an optional info alert above the header. When first initialized, the component
 * asks the injected authentication state provider for the current user and records whether that
 * user is authenticated. The render method reads only the message field and the two markup
 * constants. The markup is written as raw HTML and the message as encoded text.
 */
using System.Threading.Tasks;
using VelraTo.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace VelraTo.Client.Pages.Customer.Policies
{
    /// <summary>
    /// LoginLayout wraps the page, and the Route attribute is what makes the class reachable at
    /// this path rather than only usable as a nested component.
    /// </summary>
    [Layout(typeof(LoginLayout))]
    [Route("/user/policy/privacy")]
    public class PolicyPrivacy : ComponentBase
    {
        /// <summary>
        /// This is a verbatim string, so each doubled quote becomes one quote in the output:
        /// class=""jumbotron"" is emitted as class="jumbotron".
        /// </summary>
        private const string HeaderMarkup = @"<div class=""jumbotron"">
        <h1 class=""display-4"">ClockWork Portal Privacy Policy</h1>
         
    </div>
    ";

        /// <summary>
        /// The policy body is written after both wrapper divs close. When editing it, keep quotes
        /// doubled and tags balanced, because the markup is inserted exactly as written.
        /// </summary>
        private const string BodyMarkup = @"<div style=""padding-top: 0; padding-bottom: 18px;"" class=""row"">
    <div class=""col-md-8 offset-md-2 shadow"" style=""padding-top: 36px;"">

        <h2>What we collect</h2>
        <p>
            We may collect the following information:
            <ul>
                <li>Name and job title.</li>
                <li>Contact information including email address.</li>
                <li>Demographic information such as postcode, preferences and interests.</li>
                <li>Other information relevant to customer surveys and/or offers.</li>
            </ul>
        </p>

        <h2>What we do with the information we gather</h2>
        We require this information to understand your needs and provide you with a better service, and in particular for the following reasons:
        <ul>
            <li>Internal record keeping.</li>
            <li>We may use the information to improve our products and services.</li>
            <li>To personalize your experience and to allow us to deliver the type of content and product offerings in which you are most interested.</li>
            <li>We may periodically send promotional email about new products, special offers or other information which we think you may find interesting using the email address which you have provided. </li>
            <li>We may use the information to customize the website according to your interests.</li>
            <li>We may provide your information to our third party partners for marketing or promotional purposes.</li>
            <li>To administer a contest, promotion, survey or other site feature.</li>
            <li>We will never sell your information.</li>
        </ul>

        <h2>Changes to This Privacy Policy</h2>

        <p>This Privacy Policy will remain in effect except with respect to any changes in its provisions in the future, which will be in effect immediately after being posted on this page.</p>

        <p>We reserve the right to update or change our Privacy Policy at any time and you should check this Privacy Policy periodically.  Your continued use of ClockWork Portal after we post any modificiations to the Privacy Policy on this page will constitute your acknowledgement of the modifications and your consent to abide and be bound by the modified Privacy Policy.</p>

        <h2>Security</h2>
        <p>
            We are committed to ensuring that your information is secure. In order to prevent unauthorized access or disclosure we have put in place suitable physical, electronic and managerial procedures to safeguard and secure the information we collect online.
        </p>

        <p>The security of your Personal Information is important to us, but remember that no method of transmission over the Internet, or method of electronic storage, is 100% secure.  While we strive to use commercially acceptable means to protect your Personal Information, we cannot guarantee it is absolutely secure.</p>

        <h2>Cookies</h2>

        <p>We do not use cookies for tracking purposes.</p>

        <h2>Links to other websites</h2>
        <p>
            Our website may contain links to enable you to visit other websites of interest easily. However, once you have used these links to leave our site, you should note that we do not have any control over that other website. Therefore, we cannot be responsible for the protection and privacy of any information which you provide whilst visiting such sites and such sites are not governed by this privacy statement. You should exercise caution and look at the privacy statement applicable to the website in question.
        </p>

        <p>We use Google AdSense Advertising on our website.</p>

        <h2>California Online Privacy Protection Act</h2>

        <p>You will be notified of any Privacy Policy changes:</p>
        <ul><li>On our Privacy Policy Page</li></ul>

        <p>You can change your personal information:</p>
        <ul><li>By submitting a support ticket at <a href=""https://portal.example/support"">https://portal.example/support</a>.</li></ul>

        <h2>COPPA (Children Online Privacy Protection Act)</h2>

        <p>We do not specifically market to children under the age of 13 years old.</p>

        <h2>Controlling your personal information</h2>
        <p>We will not sell, distribute or lease your personal information to third parties unless we have your permission or are required by law.</p>

        <p>You may request details of personal information which we hold about you under the Data Protection Act 1998. A small fee will be payable. If you would like a copy of the information held on you please submit a support ticket at <a href=""https://portal.example/support"">https://portal.example/support</a>.</p>

        <p>If you believe that any information we are holding on you is incorrect or incomplete, please submit a support ticket at <a href=""https://portal.example/support"">https://portal.example/support</a>.  We will promptly correct any information found to be incorrect.</p>

        <h2>Contacting Us</h2>

        <p>If there are any questions regarding this privacy policy, you may contact us by submitting a support ticket at <a href=""https://portal.example/support"">https://portal.example/support</a>.</p>


    </div>
</div>";

        /// <summary>
        /// Text for the info alert. While it is null the alert is skipped; an empty string would
        /// still render an empty alert div.
        /// </summary>
        string _message;

        /// <summary>
        /// Stays false until OnInitializedAsync resumes after its await, so any earlier render sees
        /// false.
        /// </summary>
        bool _isLoggedIn = false;

        [Inject]
        private NavigationManager navManager { get; set; }

        /// <summary>
        /// This service must be registered in the service container, or the framework cannot create
        /// the component.
        /// </summary>
        [Inject]
        private AuthenticationStateProvider authStateProvider { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed literals, one per source position, so the framework's
            // diffing can match frames between renders.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-lg-8 offset-lg-2");
            // Sequences 4 to 6 belong to the alert whether or not it renders. With _message
            // "Saved" those frames appear; with null the tree goes straight from 3 to 7.
            if (_message != null)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "alert alert-info");
                // AddContent encodes the string as text, so any tags inside the message are shown
                // literally.
                builder.AddContent(6, _message);
                builder.CloseElement();
            }
            builder.AddMarkupContent(7, HeaderMarkup);
            builder.CloseElement();
            builder.CloseElement();
            // This call sits after both closes, so the body is a top-level sibling of the row div.
            builder.AddMarkupContent(8, BodyMarkup);
        }

        /// <summary>
        /// Runs once on first initialization. If the await does not finish at once, the framework
        /// renders, then renders again when the task completes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var authState = await authStateProvider.GetAuthenticationStateAsync();
            // A null User or Identity makes the chain null, and ?? turns that into false, so a
            // missing principal counts as not logged in.
            _isLoggedIn = authState.User?.Identity?.IsAuthenticated ?? false;

            await base.OnInitializedAsync();
        }
    }
}
