/*
 * Registers MVC with AweMetaProvider, and a null naming policy keeps JSON property names exactly
 * as declared in C#.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Omu.AwesomeMvc;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews(o => o.ModelMetadataDetailsProviders.Add(new AweMetaProvider()))
    .AddJsonOptions(o => o.JsonSerializerOptions.PropertyNamingPolicy = null);

var app = builder.Build();
app.MapDefaultControllerRoute();
app.Run();

public partial class Program { }
