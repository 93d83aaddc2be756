/*
 * Converts protocol classes to bytes and back by reflecting over their public instance fields.
 * ProtocolBase<V> gives each concrete type V a cached field list and a 4-byte packet ID taken from
 * an MD5 hash of its type name and field type names. Pack writes the ID, then each field as a
 * 4-byte length followed by its bytes. Nested protocols and arrays of them are packed recursively,
 * and other values go through BinaryFormatter. Unpacking creates the type with Activator and reads
 * the fields back in the same order, deserializing plain fields through a binder limited to types
 * reachable from the field's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

public static class ProtocolBaseTool
{
  /// <summary>
  /// MemberwiseClone copies field values only, so arrays and nested protocols stay shared with the
  /// original.
  /// </summary>
  public static V Clone<V>(this V v) where V : SYRIVO.Network.ProBase.ProtocolBase
  {
    return v.ShallowCopy<V>();
  }
}

namespace SYRIVO.Network.ProBase
{
  /// <summary>
  /// V is meant to be the deriving class itself, so each concrete protocol gets its own static ID
  /// and field cache.
  /// </summary>
  public class ProtocolBase<V> : ProtocolBase where V : ProtocolBase<V>
  {
    /// <summary>
    /// The hex string is parsed back to a uint, so these bytes hold the same value as g_PacketID,
    /// which the receiver reads back with BitConverter.ToUInt32.
    /// </summary>
    private static readonly byte[] g_PacketIDByteArray = BitConverter.GetBytes(Convert.ToUInt32(GetHash, 16));
    public static readonly uint g_PacketID = Convert.ToUInt32(GetHash, 16);
    /// <summary>
    /// GetHash calls GetFields directly, so the order of these static initializers does not matter.
    /// </summary>
    private static readonly FieldInfo[] g_FieldInfo = GetFields;

    protected override FieldInfo[] GetFieldInfo()
    {
      return ProtocolBase<V>.g_FieldInfo;
    }

    public override byte[] GetHashID()
    {
      return ProtocolBase<V>.g_PacketIDByteArray;
    }

    public override uint GetPacketID()
    {
      return ProtocolBase<V>.g_PacketID;
    }

    /// <summary>
    /// Recomputed on every read. Example: a type Foo with an int field and a string field hashes
    /// "Foo Int32 String" and keeps the first 4 hash bytes as "0x" plus 8 hex digits. Field names
    /// are left out, so renaming a field keeps the ID, while adding a field or changing its type
    /// changes it.
    /// </summary>
    public static string GetHash
    {
      get
      {
        var type = typeof(V);
        var fieldInfoList = new List<string>();
        fieldInfoList.Add(type.Name);
        foreach (var fieldInfo in ProtocolBase<V>.GetFields)
        {
          fieldInfoList.Add(fieldInfo.FieldType.Name);
        }
        var fieldInfoJoin = String.Join(" ", fieldInfoList.ToArray());
        byte[] fieldInfoBytes = Encoding.UTF8.GetBytes(fieldInfoJoin);
        var HashIDStr = new StringBuilder();
        HashIDStr.Append("0x");
        using (var mD5CryptoServiceProvider = new MD5CryptoServiceProvider())
        {
          var hash = mD5CryptoServiceProvider.ComputeHash(fieldInfoBytes);
          for (int i = 0; i < 4; i++)
          {
            HashIDStr.Append(hash[i].ToString("x2"));
          }
        }
        return HashIDStr.ToString();
      }
    }

    private static FieldInfo[] GetFields
    {
      get
      {
        // DeclaredOnly leaves out inherited fields, so only fields declared on V itself are
        // packed.
        return typeof(V).GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
      }
    }

    public ProtocolBase()
    {
    }
  }
  public class ProtocolBase
  {
    private static readonly MethodInfo g_ChangeArrayType = typeof(ProtocolBase).GetMethod("ChangeArrayTypeGeneric");
    private static readonly MethodInfo g_DeSerializeType = typeof(ProtocolBase).GetMethod("DeSerializeData");

    public V ShallowCopy<V>() where V : ProtocolBase
    {
      return MemberwiseClone() as V;
    }

    public static ProtocolBase UnPack(byte[] Message, Type t)
    {
      try
      {
        if (t == null)
          return null;
        // Any exception during unpacking, such as one from a short buffer, is logged and gives
        // null.
        return UnpackProtocolBase(t, Message.ToList());
      }
      catch (Exception ex)
      {
        System.Console.WriteLine(ex);
        return null;
      }
    }

    public byte[] Pack()
    {
      var TempList = new List<byte>();
      TempList.AddRange(GetHashID());
      TempList.AddRange(PackDatas());
      return TempList.ToArray();
    }

    /// <summary>
    /// Consumes aDatas from the front, one length-prefixed block per field in GetFieldInfo order,
    /// which is the same order PackDatas writes.
    /// </summary>
    private void UnpackDatas(List<byte> aDatas)
    {
      var fieldInfoList = GetFieldInfo();
      foreach (var fieldInfo in fieldInfoList)
      {
        var count = BitConverter.ToInt32(aDatas.GetRange(0, 4).ToArray(), 0);
        List<byte> data = aDatas.GetRange(4, count);
        aDatas.RemoveRange(0, count + 4);
        if (fieldInfo.FieldType.IsArray && fieldInfo.FieldType.GetElementType().IsSubclassOf(typeof(ProtocolBase)))
        {
          if (fieldInfo.FieldType.GetArrayRank() > 1)
          {
            throw new Exception(("Error ProtocolBase Type ArrayRank > 1"));
          }
          var type = fieldInfo.FieldType.GetElementType();
          List<List<byte>> protocolDatas = new List<List<byte>>();
          // Each element is its own length-prefixed block inside the field's block, so an empty
          // array has a field length of 0.
          while (data.Count > 0)
          {
            var count2 = BitConverter.ToInt32(data.GetRange(0, 4).ToArray(), 0);
            var array2 = data.GetRange(4, count2);
            data.RemoveRange(0, count2 + 4);
            protocolDatas.Add(array2);
          }
          var protocols = protocolDatas.Select(x => { return UnpackProtocolBase(type, x); }).ToArray();
          // The unpacked elements come back as a ProtocolBase array, and ChangeArrayType turns it
          // into the element type the field expects.
          fieldInfo.SetValue(this, ChangeArrayType(protocols, type));
        }
        else if (fieldInfo.FieldType.IsSubclassOf(typeof(ProtocolBase)))
        {
          var protocol = UnpackProtocolBase(fieldInfo.FieldType, data);
          fieldInfo.SetValue(this, System.Convert.ChangeType(protocol, fieldInfo.FieldType));
        }
        else
        {
          fieldInfo.SetValue(this, ChangeDeSerializeType(data, fieldInfo.FieldType));
        }
      }
    }

    private List<byte> PackDatas()
    {
      var result = new List<byte>();
      var fieldInfoList = GetFieldInfo();
      foreach (var fieldInfo in fieldInfoList)
      {
        // Arrays of protocols are packed element by element and must be one-dimensional; arrays of
        // any other element type go through BinaryFormatter.
        if (fieldInfo.FieldType.IsArray && fieldInfo.FieldType.GetElementType().IsSubclassOf(typeof(ProtocolBase)))
        {
          if (fieldInfo.FieldType.GetArrayRank() > 1)
          {
            throw new Exception(("Error ProtocolBase Type ArrayRank > 1"));
          }
          List<byte> list = new List<byte>();
          System.Array array = fieldInfo.GetValue(this) as Array;
          foreach (var protocol in array.Cast<ProtocolBase>())
          {
            var temp = protocol.PackDatas();
            list.AddRange(BitConverter.GetBytes(temp.Count));
            list.AddRange(temp);
          }
          result.AddRange(BitConverter.GetBytes(list.Count));
          result.AddRange(list);
        }
        else if (fieldInfo.FieldType.IsSubclassOf(typeof(ProtocolBase)))
        {
          ProtocolBase protocol = fieldInfo.GetValue(this) as ProtocolBase;
          var array = protocol.PackDatas();
          result.AddRange(BitConverter.GetBytes(array.Count));
          result.AddRange(array);
        }
        else
        {
          var array = Serialize(fieldInfo.GetValue(this));
          result.AddRange(BitConverter.GetBytes(array.Length));
          result.AddRange(array);
        }
      }
      return result;
    }

    /// <summary>
    /// The untyped base has a zero ID and no fields; ProtocolBase&lt;V&gt; overrides these three
    /// members.
    /// </summary>
    public virtual byte[] GetHashID()
    {
      return new byte[4];
    }

    public virtual uint GetPacketID()
    {
      return 0;
    }

    protected virtual FieldInfo[] GetFieldInfo()
    {
      return new FieldInfo[0];
    }

    /// <summary>
    /// ChangeArrayTypeGeneric is built by reflection because the element type is only known at run
    /// time.
    /// </summary>
    public static object ChangeArrayType(System.Array a, Type t)
    {
      MethodInfo method = g_ChangeArrayType.MakeGenericMethod(t);
      return method.Invoke(null, new object[] { a });
    }

    public static T[] ChangeArrayTypeGeneric<T>(System.Array a)
    {
        return a.Cast<object>().Select(tar => (T)Convert.ChangeType(tar, typeof(T))).ToArray();
    }

    private static ProtocolBase UnpackProtocolBase(Type t, List<byte> aDatas)
    {
      // t needs a public parameterless constructor, and a type that is not a ProtocolBase gives
      // null.
      var protocol = Activator.CreateInstance(t) as ProtocolBase;
      if (protocol != null) protocol.UnpackDatas(aDatas);
      return protocol;
    }

    public static object ChangeDeSerializeType(List<byte> aData, Type t)
    {
      MethodInfo method = g_DeSerializeType.MakeGenericMethod(t);
      return method.Invoke(null, new object[] { aData.ToArray() });
    }

    private static byte[] Serialize(object obj)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(ms, obj);
        // MemoryStream.ToArray still returns the data after Close.
        ms.Close();
        return ms.ToArray();
      }
    }

    public static T DeSerializeData<T>(byte[] aData)
    {
      using (MemoryStream ms = new MemoryStream(aData))
      {
        BinaryFormatter bf = new BinaryFormatter();
        // The binder lets the formatter load only T and the types reachable from it; any other
        // type name throws SerializationException.
        bf.Binder = new FieldTypeBinder(typeof(T));
        var result = (T)bf.Deserialize(ms);
        ms.Close();
        return result;
      }
    }

    private sealed class FieldTypeBinder : SerializationBinder
    {
      private readonly HashSet<Type> m_Allowed = new HashSet<Type>();

      public FieldTypeBinder(Type t)
      {
        CollectTypes(t, m_Allowed);
      }

      /// <summary>
      /// Matches on the full type name only and ignores the assembly name.
      /// </summary>
      public override Type BindToType(string assemblyName, string typeName)
      {
        foreach (var t in m_Allowed)
        {
          if (t.FullName == typeName)
            return t;
        }
        throw new SerializationException("Type not allowed: " + typeName);
      }

      private static void CollectTypes(Type t, HashSet<Type> set)
      {
        // Returning once a type is already in the set stops endless recursion on types that refer
        // to themselves.
        if (t == null || !set.Add(t))
          return;
        if (t.HasElementType)
          CollectTypes(t.GetElementType(), set);
        if (t.IsGenericType)
        {
          foreach (var g in t.GetGenericArguments())
            CollectTypes(g, set);
        }
        // Walks every base class and includes non-public fields, since the formatter writes those
        // too.
        for (var b = t; b != null; b = b.BaseType)
        {
          foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            CollectTypes(f.FieldType, set);
        }
      }
    }
  }
}
