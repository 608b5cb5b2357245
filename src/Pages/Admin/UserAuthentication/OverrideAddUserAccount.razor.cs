using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
//- Classes from this project
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;
using VelraTo.Client.Shared;
using MitaLix.Common.Client.Blazor.Components.Helpers;

namespace VelraTo.Client.Pages.Admin.UserAuthentication
{
    [Authorize(Roles = "staff")]
    [LayoutAttribute(typeof(LoginLayout))]
    [Route("/admin/userauth/overrideadduseraccount")]
    public partial class OverrideAddUserAccount : ComponentBase
    {
        //
        // External services config by Injection
        //
        [Inject]
        private IUserAccountRequestService userAccountRequestService { get; set; }

        [Inject]
        private NavigationManager navManager { get; set; }

        //
        // Local variables
        //
        private string _errorMessage = null;
        private bool _accountAlreadyExists = false;
        private CreateAccountRequestFromUrlModel _req = new CreateAccountRequestFromUrlModel();
        private string _account { get; set; }
        private string _schoolName = "";
        private string _customerEmail = "";

        //
        // Methods
        //
        protected override void OnInitialized(){
            //
            // Get 'account' from the query-string
            //
            string encodedData = WebExtension.GetQueryStringParameter(navManager,"account");
            // Built from the still-encoded value, so this absolute link to the create-account page
            // carries the same Base64 string this page received.
            _customerEmail = navManager.ToAbsoluteUri("/user/auth/createaccountu?account=" + encodedData).ToString();
            
            //
            // Convert into query-string parameters
            //
            byte[] data = Convert.FromBase64String(encodedData); // Convert back to plain text.
            // Convert.FromBase64String throws FormatException on a value that is not valid Base64.
            // The decoded UTF-8 text is an '&'-separated list of name=value pairs.
            _account = Encoding.UTF8.GetString(data);

            //
            // Fill the parameters into a variable so we can use it.
            //
            string[] listparameters = _account.Split('&');
            List<QueryStringParameter> queryStringParameters = new List<QueryStringParameter>();
            foreach(var elem in listparameters){
                int indexequalssign = elem.IndexOf('=');
                // IndexOf returns -1 when there is no '=' and 0 when the name is empty. Both are
                // skipped, so "flag" or "=x" are dropped.
                if(indexequalssign < 1){ continue; }
                // Names are lowercased and trimmed so "Email " matches the lowercase keys looked
                // up below.
                string name = elem.Substring(0, indexequalssign).ToLower().Trim();
                string value = System.Net.WebUtility.UrlDecode(elem.Substring(indexequalssign+1).Trim());

                //
                // Cannot add duplicate query-string parameter, because
                // when the form posts back to create the account, the duplicated query-string
                // parameters will not fill into the form, so it will just show a ton of empty
                // fields that the user has to guess in; don't want that!
                //
                if(queryStringParameters.Any(g => g.Name == name)){ continue; }
                // Because later duplicates are skipped, the first occurrence of a name is the one
                // kept.
                queryStringParameters.Add(new QueryStringParameter(name,value));
            }
            // The school name comes from the same list but is kept apart from the request model.
            _schoolName = WebExtension.GetQueryStringParameterString(queryStringParameters, "school");

            //
            // Load the CreateAccountModel with the data from the query-string.
            //
             _req = new CreateAccountRequestFromUrlModel(){
                Email = WebExtension.GetQueryStringParameterString(queryStringParameters, "email"),
                FirstName = WebExtension.GetQueryStringParameterString(queryStringParameters, "firstname"),
                LastName = WebExtension.GetQueryStringParameterString(queryStringParameters, "lastname"),
                Department = WebExtension.GetQueryStringParameterString(queryStringParameters, "department"),
                SchoolId = WebExtension.GetQueryStringParameterInt(queryStringParameters, "schoolid"),
                JobTitle = WebExtension.GetQueryStringParameterString(queryStringParameters, "title"),
                RedirectUri = WebExtension.GetQueryStringParameterString(queryStringParameters, "redirecturi"),
                HashedPassword = WebExtension.GetQueryStringParameterString(queryStringParameters, "password"),
                SignUpForNewsletter = WebExtension.GetQueryStringParameterBool(queryStringParameters, "signup"),
                IAgreeToTermsAndPrivacy = WebExtension.GetQueryStringParameterBool(queryStringParameters, "doesagree")
             };

            base.OnInitialized();
        }
    }
}
