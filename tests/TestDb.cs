using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using CommonQuery;
using NetOpenX;

/// <summary>A company on a new database made from the schema files, with the rows a test gives.</summary>
static class TestDb
{
    public static readonly Kernel Kernel = new Kernel();

    public static Sirket Yeni(params string[] sql)
    {
        var srkt = Kernel.yeniSirket(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
        var query = new NetCommonQuery(srkt);
        foreach (string script in new[] { "NetsisTables.sql", "PortalTables.sql" })
            query.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, script)));
        foreach (string statement in sql) query.Execute(statement);
        return srkt;
    }

    public static NetRS RS(Sirket srkt) { return Kernel.yeniNetRS(srkt); }

    /// <summary>Runs call in an AppDomain whose appSettings hold VTTipi; call leaves its answer as data "r".</summary>
    public static string[] VTTipiIle(string vtTipi, CrossAppDomainDelegate call)
    {
        string config = Path.GetTempFileName();
        File.WriteAllText(config, "<configuration><appSettings><add key=\"VTTipi\" value=\"" + vtTipi
            + "\"/></appSettings></configuration>");
        var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
        AppDomain domain = AppDomain.CreateDomain(vtTipi, null, setup);
        try
        {
            domain.DoCallBack(call);
            return (string[])domain.GetData("r");
        }
        finally { AppDomain.Unload(domain); }
    }
}

/// <summary>Serves the pages of a site folder in-process through ASP.NET's own host.</summary>
public class PageHost : MarshalByRefObject
{
    /// <summary>Starts the host from another AppDomain, which ASP.NET may take over, so that this one keeps its appSettings.</summary>
    public static PageHost Start(string siteDir)
    {
        AppDomain starter = AppDomain.CreateDomain("starter", null, AppDomain.CurrentDomain.SetupInformation);
        return ((PageHost)starter.CreateInstanceAndUnwrap(typeof(PageHost).Assembly.FullName, typeof(PageHost).FullName)).StartHere(siteDir);
    }

    public PageHost StartHere(string siteDir)
    {
        string bin = Path.Combine(siteDir, "bin");
        Directory.CreateDirectory(bin);
        foreach (string dll in new[] { "Tests.dll", "PrireVo.dll", "Stubs.dll" })
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(bin, dll), true);
        return (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", siteDir);
    }

    public string Get(string page, string query = "")
    {
        var writer = new StringWriter();
        HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
        return writer.ToString();
    }
}
