/*
 * Declares delegate shapes for building an object from an argument array, calling a method on a
 * target with arguments, and creating an instance with no arguments.
 */
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Serialization {
    public delegate object ObjectConstructor<T>(params object[] args);
}

namespace Newtonsoft.Json.Utilities {
    public delegate object D1();
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
    internal delegate T Creator<T>();
}
