using Xunit;

// The tests talk HTTP to the site that `./run test` serves, as a browser does; each client keeps its own cookies.
public static class Site
{
    public static HttpClient Client() => new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080") };
}

public class PageTests
{
    [Fact]
    public async Task HomePageLinksToTheOtherPages()
    {
        var page = await Site.Client().GetStringAsync("/");
        Assert.Contains("BidItToWinIt", page);
        Assert.Contains("/SignUp/signup", page);
    }

    [Fact]
    public async Task AboutUsAndContactUsOpen()
    {
        Assert.Contains("About us</h1>", await Site.Client().GetStringAsync("/AboutUs/aboutus"));
        Assert.Contains("Contact us</h1>", await Site.Client().GetStringAsync("/ContactUs/contactus"));
    }
}
