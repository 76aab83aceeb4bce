/*
 * Gathers reflection helpers: version text from the entry assembly, embedded resources read from
 * the calling assembly, creation of model objects by type, resolution of a metadata field's type
 * attribute, and a field-by-field clone of model objects. GetTypeAttribute is what
 * AbstractTypeHandler uses to pick its branch. When a property declares no usable attribute, it
 * falls back to the property's CLR type.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
namespace Dradavex.Common
{
    public static class ReflectionHelper
    {
        public static System.Version GetVersion()
        {
            // Uses the process's entry assembly rather than this library, so the version belongs
            // to the running application.
            return Assembly.GetEntryAssembly().GetName().Version;
        }

        public static string GetVersionAsString()
        {
            System.Version version = GetVersion();
            return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
        }

        public static Image GetImage(string resourceName)
        {
            // GetCallingAssembly resolves to the assembly of the method that called GetImage, so
            // resource names must be ones embedded there.
            Assembly assembly = Assembly.GetCallingAssembly();
            // The image reads from its stream for as long as it lives, so the stream is left open;
            // an unknown name yields a null stream and an exception.
            Stream stream = assembly.GetManifestResourceStream(resourceName);
            // Both flags are true, so embedded colour management is used and the image data is
            // validated.
            return Image.FromStream(stream, true, true);
        }

        public static Icon GetIcon(string resourceName)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                // The icon is constructed before the using block disposes the stream.
                return new System.Drawing.Icon(stream);
            }
        }

        public static string GetContent(string resourceName)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                // StreamReader honours a byte-order mark and otherwise reads the resource as
                // UTF-8.
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// An extension method on System.Type. The type needs a public parameterless constructor.
        /// Any Activator failure other than the failed cast passes through unchanged.
        /// </summary>
        public static BaseObject CreateInstance(this System.Type type)
        {
            try
            {
                return (BaseObject)System.Activator.CreateInstance(type);
            }
            catch (System.InvalidCastException ex)
            {
                throw new System.InvalidCastException("Type != BaseObject : " + type.FullName, ex);
            }
        }

        public static BaseObjectCollection CreateCollectionInstance(System.Type type)
        {
            try
            {
                return (BaseObjectCollection)System.Activator.CreateInstance(type);
            }
            catch (System.InvalidCastException ex)
            {
                throw new System.InvalidCastException("Type != BaseObjectCollection : " + type.FullName, ex);
            }
        }

        public static Dradavex.Model.Attributes.Type.TypeAttribute GetTypeAttribute(Dradavex.Model.Metadata.FieldInfo fieldInfo)
        {
            // Passing false reads only attributes declared on this property itself, not on the
            // properties it overrides.
            Dradavex.Model.Attributes.Type.TypeAttribute[] attributes = fieldInfo.PropertyInfo.GetCustomAttributes(typeof(Dradavex.Model.Attributes.Type.TypeAttribute), false) as Dradavex.Model.Attributes.Type.TypeAttribute[];

            // Falls back on the CLR type when nothing is declared or the first attribute opts out.
            // For example, an untagged int? property gets NumberTypeAttribute, and an untagged
            // enum property gets EnumerationTypeAttribute.
            if (attributes.Length == 0 || attributes[0] is IgnoreTypeAttribute)
            {
                if (fieldInfo.IsType(typeof(string))) { return new TextTypeAttribute(); }
                if (fieldInfo.IsType(typeof(int))) { return new NumberTypeAttribute(); }
                if (fieldInfo.IsType(typeof(int?))) { return new NumberTypeAttribute(); }
                if (fieldInfo.IsType(typeof(decimal))) { return new DecimalTypeAttribute(); }
                if (fieldInfo.IsType(typeof(decimal?))) { return new DecimalTypeAttribute(); }
                if (fieldInfo.IsType(typeof(DateTime))) { return new DateTypeAttribute(); }
                if (fieldInfo.IsType(typeof(DateTime?))) { return new DateTypeAttribute(); }
                if (fieldInfo.IsType(typeof(Color))) { return new ColorTypeAttribute(); }
                if (fieldInfo.IsType(typeof(bool))) { return new BooleanTypeAttribute(); }
                if (fieldInfo.IsType(typeof(bool?))) { return new BooleanTypeAttribute(); }
                if (fieldInfo.IsEnumeration()) { return new EnumerationTypeAttribute(); }

                // Anything left must be classified as a model object or a collection; every other
                // type throws.
                switch (fieldInfo.ObjectType)
                {
                    case Model.Enumerations.ObjectType.BaseObject: return new BaseObjectTypeAttribute();
                    case Model.Enumerations.ObjectType.BaseObjectCollection: return new BaseObjectCollectionTypeAttribute();
                    default: throw new NotImplementedException("Unknown propertyType : " + fieldInfo.ObjectType);
                }
            }
            else
            {
                return attributes[0]; //Is always singular
            }
        }

        /// <summary>
        /// A null input gives null. The copy is built from the runtime type, not from T, so the
        /// final cast throws InvalidCastException when that type is not a T.
        /// </summary>
        public static T Clone<T>(BaseObject itemToClone) where T : BaseObject
        {
            if (itemToClone == null) { return null; }

            BaseObject newObject = (BaseObject)Activator.CreateInstance(itemToClone.GetType());
            newObject.Id = itemToClone.Id;
            newObject.ConcurrencyId = itemToClone.ConcurrencyId;
            newObject.IsHidden = itemToClone.IsHidden;

            // Walks the non-public instance fields that reflection lists for the runtime type.
            // BaseObject values are cloned recursively. Every other value is assigned as is, so
            // reference types such as lists end up shared between the clone and the original.
            foreach (System.Reflection.FieldInfo fieldInfo in itemToClone.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                object objectValue = fieldInfo.GetValue(itemToClone);
                if (objectValue is BaseObject)
                {
                    fieldInfo.SetValue(newObject, Clone<BaseObject>((BaseObject)objectValue));
                }
                else
                {
                    fieldInfo.SetValue(newObject, objectValue);
                }
            }
            return (T)newObject;
        }
    }
}
