/*
 * Drives an ad through the site. ApprovedAd signs a member up and logs them in, posts an ad with
 * an image, has the admin approve it, and finds the ad's id on the member page. The tests then
 * check the image, the detail page, price raises, search and the admin's deletions. Ids are
 * scraped from HTML with regexes keyed on the unique product name. Member and admin use separate
 * HttpClients, so their log-in cookies never mix.
 */
using System.Text.RegularExpressions;
using Xunit;

public class AdTests
{
    // A member posts an ad for 100 with an image (not without), the admin approves it: answers id, name, owner, admin.
    static async Task<(string Id, string Name, string Owner, HttpClient Admin)> ApprovedAd()
    {
        var owner = Site.NewName();
        var name = Site.NewName();
        var member = Site.Client();
        var admin = Site.Client();
        await Site.Post(member, "/SignUp/reg", "username", owner, "password", "pw");
        await Site.Post(member, "/Home/verifylogin", "username", owner, "password", "pw");
        await Site.Post(admin, "/Home/verifylogin", "username", "admin", "password", "admin");
        // A post carrying only the product name and no file must end on the ad form again; the
        // multipart post below is the one that goes through.
        Assert.Equal("/PostAdd/postadd", await Site.Post(member, "/Home/saveRequest", "prodname", name));
        var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "imgname", name + ".png" } };
        // end_date is two days ahead in dd/MM/yyyy, and the detail test measures the minutes left
        // against it; date is a fixed value.
        foreach (var (field, value) in new[] { ("prodname", name), ("prodprice", "100"), ("date", "10/12/2026"),
            ("prod_description", "old"), ("end_date", DateTime.Now.AddDays(2).ToString("dd/MM/yyyy")) })
            form.Add(new StringContent(value), field);
        await member.PostAsync("/Home/saveRequest", form);
        // The regex takes the first requestaddbyid number that follows the product name; without
        // Singleline, the dot stops at line breaks, so both must sit on one line of the request
        // list's HTML.
        var request = Regex.Match(await admin.GetStringAsync("/Admin/requestadd"), name + ".*requestaddbyid/(\\d+)").Groups[1].Value;
        await admin.GetAsync("/Admin/requestaddbyid/" + request);
        Assert.DoesNotContain(name, await admin.GetStringAsync("/Admin/requestadd"));
        // A client with no login reads /Home/member, so the approved ad must be listed publicly,
        // and the detail id found there is what the tests use.
        return (Regex.Match(await Site.Client().GetStringAsync("/Home/member"), name + ".*detail/(\\d+)").Groups[1].Value, name, owner, admin);
    }

    [Fact]
    public async Task ApprovedAdIsListedWithItsImageAndDetailShowsItsPosterAndMinutesLeft()
    {
        var ad = await ApprovedAd();
        Assert.Equal(new byte[] { 1, 2, 3 }, await Site.Client().GetByteArrayAsync("/Images/" + ad.Name + ".png"));
        var detail = await Site.Client().GetStringAsync("/Home/detail/" + ad.Id);
        var minutes = int.Parse(Regex.Match(detail, "Posted by " + ad.Owner + " on .*, (\\d+) minutes left").Groups[1].Value);
        // The test expects the ad to end at the start of its end day: at 18:00 that is 48 - 18 =
        // 30 hours, 1800 minutes, give or take 2.
        var expected = (DateTime.Today.AddDays(2) - DateTime.Now).TotalMinutes;
        Assert.InRange(minutes, expected - 2, expected + 2);
    }

    [Fact]
    public async Task MemberAndAdminRaiseThePriceByAQuarter()
    {
        var ad = await ApprovedAd();
        // A client with no login raises first and the admin second; 156 fits both counting: 100 ×
        // 1.25 = 125, then 125 × 1.25 = 156.25, shown as 156.
        await Site.Client().GetAsync("/Home/raise/" + ad.Id);
        var page = await ad.Admin.GetAsync("/Admin/raise/" + ad.Id);
        // After the admin's raise the site must redirect to /Home/member, and that page must show
        // the new price.
        Assert.Equal("/Home/member", page.RequestMessage!.RequestUri!.AbsolutePath);
        Assert.Contains(ad.Name + ": 156", await page.EnsureSuccessStatusCode().Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SearchForItemAnswersTheProductOfThatNameOnly()
    {
        var ad = await ApprovedAd();
        // The JSON must carry the price as the number 100, not as a string.
        Assert.Contains("\"prodname\":\"" + ad.Name + "\",\"prodprice\":100", await Site.Client().GetStringAsync("/Search/SearchForItem?ItemName=" + ad.Name));
        // A name with an extra leading x must give an entirely empty body, so the search matches
        // the whole name, not part of it.
        Assert.Equal("", await Site.Client().GetStringAsync("/Search/SearchForItem?ItemName=x" + ad.Name));
    }

    [Fact]
    public async Task AdminDeletesAnAdAndAUser()
    {
        var ad = await ApprovedAd();
        // Deleting the ad must take it off both the admin's delete list and the public member
        // page.
        await ad.Admin.GetAsync("/Admin/deleteaddbyid/" + ad.Id);
        Assert.DoesNotContain(ad.Name, await ad.Admin.GetStringAsync("/Admin/deleteadd"));
        Assert.DoesNotContain(ad.Name, await Site.Client().GetStringAsync("/Home/member"));
        var user = Regex.Match(await ad.Admin.GetStringAsync("/Admin/edituser"), ad.Owner + ".*deleteuserbyid/(\\d+)").Groups[1].Value;
        // A client with no login posting to the delete-user action is sent to the home page; the
        // admin's own request after it removes the user.
        Assert.Equal("/", await Site.Post(Site.Client(), "/Admin/deleteuserbyid/" + user));
        await ad.Admin.GetAsync("/Admin/deleteuserbyid/" + user);
        Assert.DoesNotContain(ad.Owner, await ad.Admin.GetStringAsync("/Admin/edituser"));
    }
}
