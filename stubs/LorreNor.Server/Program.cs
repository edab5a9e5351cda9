// Stand-in for the product's backend (not in this repository) and for the two outside web APIs
// the app calls (Baidu trace history, Google reverse geocoding): an ASP.NET Core service that
// answers every path the app calls from data.json. Start it with
//   dotnet run --project stubs/LorreNor.Server -- --urls http://127.0.0.1:5080
using Microsoft.AspNetCore.Builder;

namespace LorreNor.Server
{
    public static class ServerHost
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>The service over the given data, or over data.json beside the program.</summary>
        public static WebApplication Build(string[] args, DataStore data = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var store = data ?? DataStore.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            AccountApi.Map(app, store);
            TankApi.Map(app, store);
            ReportApi.Map(app, store);
            OutsideApi.Map(app, store);
            return app;
        }
    }
}
