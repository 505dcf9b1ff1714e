/*
 * Delegates for converting values and creating JSON wrappers, plus a record of one reflected
 * member, its type and whether it is a field.
 */
namespace LitJson
{
    using System;
    using System.Reflection;

    internal delegate object ImporterFunc( object input );

    public delegate IJsonWrapper WrapperFactory();

    public delegate TValue ImporterFunc<TJson,TValue>( TJson input );

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }
}
