function intercept(obj, name, callback) { var original = obj[name]; obj[name] = function () { callback.apply(this, arguments); return original.apply(this, arguments); }; }
function log(message) { CSharp.sendToApp(JSON.stringify(message)); }
