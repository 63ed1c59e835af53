using System;
using System.CodeDom.Compiler;

#pragma warning disable 1591

// ReSharper disable LoopCanBeConvertedToQuery
// ReSharper disable RedundantExplicitArrayCreation
// ReSharper disable SuggestUseVarKeywordEvident
namespace SimpleJson2
{
    [GeneratedCode("simple-json", "1.0.0")]
    public interface IJsonSerializerStrategy
    {
        /// <summary>
        /// Tries to the serialize non primitive object.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        bool TrySerializeNonPrimitiveObject(object input, out object output);

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        object DeserializeObject(object value, Type type);
    }
}
