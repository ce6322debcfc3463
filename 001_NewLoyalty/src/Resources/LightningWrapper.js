function intercept(obj, name, callback) { var original = obj[name]; obj[name] = function () { callback.apply(this, arguments); return original.apply(this, arguments); }; }
function log(message) { window.webkit.messageHandlers.sendToApp.postMessage(JSON.stringify(message)); }
