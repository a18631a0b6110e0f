/*
 * Exercises sign-up, the user-name check and log-in over HTTP against the running site. Each test
 * makes a fresh random user name, so tests and repeated runs never collide on stored users. Most
 * assertions read the path that the site redirected to, not the page body.
 */
using Xunit;

public class AccountTests
{
    [Fact]
    public async Task SignUpStoresANewNameAndSendsATakenOneBack()
    {
        var name = Site.NewName();
        // The second sign-up reuses the name with another password and must end on the sign-up
        // page instead of the home page.
        Assert.Equal("/", await Site.Post(Site.Client(), "/SignUp/reg", "username", name, "password", "pw"));
        Assert.Equal("/SignUp/signup", await Site.Post(Site.Client(), "/SignUp/reg", "username", name, "password", "other"));
    }

    [Fact]
    public async Task CheckUserNameAnswersWhetherTheNameIsStored()
    {
        var name = Site.NewName();
        await Site.Post(Site.Client(), "/SignUp/reg", "username", name, "password", "pw");
        // The body is the bare text true or false, and a name differing only by a trailing x must
        // not match the stored one.
        Assert.Equal("true", await Site.Client().GetStringAsync("/Home/CheckUserName?UserName=" + name));
        Assert.Equal("false", await Site.Client().GetStringAsync("/Home/CheckUserName?UserName=" + name + "x"));
    }

    [Fact]
    public async Task LogInSendsMembersTheAdminAndUnknownNamesOrWrongPasswordsToTheirPages()
    {
        var name = Site.NewName();
        await Site.Post(Site.Client(), "/SignUp/reg", "username", name, "password", "pw");
        Assert.Equal("/Home/member", await Site.Post(Site.Client(), "/Home/verifylogin", "username", name, "password", "pw"));
        // Passwords are checked case-sensitively: pW for the member and Admin for the admin both
        // fail and end on the home page, just as an unknown name does.
        Assert.Equal("/", await Site.Post(Site.Client(), "/Home/verifylogin", "username", name, "password", "pW"));
        Assert.Equal("/", await Site.Post(Site.Client(), "/Home/verifylogin", "username", "admin", "password", "Admin"));
        Assert.Equal("/Admin/adminhome", await Site.Post(Site.Client(), "/Home/verifylogin", "username", "admin", "password", "admin"));
        Assert.Equal("/", await Site.Post(Site.Client(), "/Home/verifylogin", "username", Site.NewName(), "password", "pw"));
    }
}
