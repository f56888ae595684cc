// The plugins call the admin stage as `WebStageManager` beside `using Any.Com;` (its interface
// Any.Com.IWebStage): that is this part's Com_WebStage.WebStageManager.
global using WebStageManager = Com_WebStage.WebStageManager;
