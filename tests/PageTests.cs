using Xunit;

// Tests talk HTTP to the site that `./run test` serves; each client keeps its own cookies.
public static class Site
{
    public static HttpClient Client() => new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080") };

    /// <summary>
    /// Ten hex characters of a fresh GUID, so runs against a kept database rarely reuse a name.
    /// </summary>
    public static string NewName() => "u" + Guid.NewGuid().ToString("N")[..10];

    // Posts a form and answers the path of the page that it ends on.
    public static async Task<string> Post(HttpClient client, string path, params string[] fields)
    {
        var form = new Dictionary<string, string>();
        // Fields come as name, value pairs; an odd count throws IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2)
            form[fields[i]] = fields[i + 1];
        // HttpClient follows redirects and keeps the last request here, so this names the final
        // page.
        return (await client.PostAsync(path, new FormUrlEncodedContent(form))).RequestMessage!.RequestUri!.AbsolutePath;
    }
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
