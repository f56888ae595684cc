// The plugins call the file grid as `WebGridManager` beside `using Any.Com;` (its interface
// Any.Com.IWebGrid): that is this part's Com_WebGrid.WebGridManager.
global using WebGridManager = Com_WebGrid.WebGridManager;
