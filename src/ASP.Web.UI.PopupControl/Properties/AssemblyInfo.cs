using System.Web.UI;

[assembly: WebResource("ASP.Web.UI.PopupControl.images.Error.png", "image/png")]
