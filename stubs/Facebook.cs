// Stand-in for the Facebook SDK for Unity: the namespace that src/LoginResultJson.cs names in a using line.
namespace Facebook.Unity { }
