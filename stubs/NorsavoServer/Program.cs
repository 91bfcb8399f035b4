// Stand-in for the two hosts the client talks to: the lab management web service at
// /NorsavoWebService.asmx (SOAP through SoapCore, XmlSerializer) and the document store, whose
// documents "device" and "labInfo" are read at GET /{database}/{document}.
using NorsavoServer;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSoapCore();
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
var service = new NorsavoWebService("1.0", "http://127.0.0.1:5271/download");
builder.Services.AddSingleton<INorsavoWebService>(service);

var app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<INorsavoWebService>("/NorsavoWebService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.MapGet("/{database}/{document}", (string database, string document) => document switch
{
    "device" => Results.Json(new { _id = document, Data = service.Devices() }),
    "labInfo" => Results.Json(new { _id = document, Data = service.Labs() }),
    _ => Results.NotFound()
});
app.Run();
