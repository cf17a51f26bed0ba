using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class PromoAppsTests
{
    [Fact]
    public void SaveThenLoadGivesTheSameApps ()
    {
        var file = Path.GetTempFileName ();
        new PromoAppContainer { PromoApps = new List<PromoApps> { new PromoApps { AppName = "A", AppID = "a.b", AppDescription = "d", AppImageUri = "u" } } }.Save (file);
        var app = PromoAppContainer.Load (file).PromoApps.Single ();
        Assert.Equal (("A", "a.b", "d", "u"), (app.AppName, app.AppID, app.AppDescription, app.AppImageUri));
    }

    [Fact]
    public void LoadFromTextReadsAListAndRefusesADtd ()
    {
        var list = "<PromoAppCollection><PromoApps><PromoApp AppName=\"A\" AppID=\"a.b\" /><PromoApp AppName=\"B\" AppID=\"c.d\" /></PromoApps></PromoAppCollection>";
        Assert.Equal (new[] { "a.b", "c.d" }, PromoAppContainer.LoadFromText (list).PromoApps.Select (a => a.AppID));
        Assert.ThrowsAny<Exception> (() => PromoAppContainer.LoadFromText ("<!DOCTYPE PromoAppCollection [<!ENTITY x \"y\">]>" + list));
    }
}
