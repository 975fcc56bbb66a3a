/*
 * Describes how one Modbus register holds a typed number spread over 1 to 4 consecutive 16-bit
 * words. It converts between text and those words in either word order. The constructor normalizes
 * the type, derives the word count and validates the word order and address span; Encode and
 * Decode both rely on these. FromTemplate builds one definition per typed template row and checks
 * that typed values neither overlap nor run past the listed registers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MelsaVo.Core.Models;

public sealed class RegisterValueDefinition
{
    public byte FuncCode { get; }
    public ushort Address { get; }
    public uint Key => RegisterDefinition.MakeKey(FuncCode, Address);
    public string ValueType { get; }
    public string WordOrder { get; }
    public int Count { get; }
    public RegisterValueDefinition(byte funcCode, ushort address, string valueType, string wordOrder)
    { FuncCode = funcCode; Address = address; ValueType = NormalizeType(valueType); Count = int.Parse(ValueType.Substring(1), CultureInfo.InvariantCulture)/16; WordOrder = (wordOrder ?? "").Trim().ToLowerInvariant(); if (WordOrder is not "msw" and not "lsw") throw new FormatException("format must be msw or lsw"); if (address + Count - 1 > 0xFFFF) throw new FormatException("exceeds Modbus address range"); }
    /// <summary>
    /// UNSIGNED is replaced before SIGNED so that it becomes "U" and not "UNS"; for example
    /// "signed32bit" becomes "S32".
    /// </summary>
    public static string NormalizeType(string type) { var t=(type??"").Trim().ToUpperInvariant().Replace("32BIT","32").Replace("UNSIGNED","U").Replace("SIGNED","S"); return new[]{"S16","U16","S32","U32","S48","U48","S64","U64","F32","F64"}.Contains(t)?t:throw new FormatException("invalid valueType "+type); }
    public ushort[] Encode(string text)
    {
        ulong raw; string s=(text??"").Trim(); int bits=Count*16;
        // F32 narrows the double, so values beyond float range become infinity and are rejected.
        if (ValueType[0]=='F') { if(!double.TryParse(s,NumberStyles.Float,CultureInfo.InvariantCulture,out double v)||double.IsNaN(v)||double.IsInfinity(v)) throw new FormatException("valid finite number required"); if(bits==32){float f=(float)v; if(float.IsInfinity(f))throw new FormatException("value out of F32 range"); raw=BitConverter.ToUInt32(BitConverter.GetBytes(f),0);} else raw=BitConverter.ToUInt64(BitConverter.GetBytes(v),0); }
        else if (ValueType[0]=='S') { long min=bits==64?long.MinValue:-(1L<<(bits-1)), max=bits==64?long.MaxValue:(1L<<(bits-1))-1; if(!long.TryParse(s,NumberStyles.AllowLeadingSign,CultureInfo.InvariantCulture,out long v)||v<min||v>max)throw new FormatException($"{ValueType} range is {min}..{max}"); raw=(ulong)v; }
        else { ulong mask=bits==64?ulong.MaxValue:(1UL<<bits)-1; if(!ulong.TryParse(s,NumberStyles.None,CultureInfo.InvariantCulture,out raw)||raw>mask)throw new FormatException($"{ValueType} range is 0..{mask}"); }
        // Word 0 gets the most significant bits, so U32 0x12345678 becomes [0x1234, 0x5678]; "lsw"
        // then reverses this to [0x5678, 0x1234].
        var words=new ushort[Count]; for(int i=0;i<Count;i++) words[i]=(ushort)(raw>>((Count-1-i)*16));
        if(WordOrder=="lsw") Array.Reverse(words); return words;
    }
    public string Decode(ushort[] words)
    {
        if(words==null||words.Length!=Count) throw new FormatException("register block size mismatch");
        ulong raw=0; for(int i=0;i<Count;i++) raw=(raw<<16)|words[WordOrder=="lsw"?Count-1-i:i];
        if(ValueType=="F32") return BitConverter.ToSingle(BitConverter.GetBytes((uint)raw),0).ToString("R",CultureInfo.InvariantCulture);
        if(ValueType=="F64") return BitConverter.ToDouble(BitConverter.GetBytes(raw),0).ToString("R",CultureInfo.InvariantCulture);
        // This is sign extension: for S16 0xFFFF bit 15 is set, the upper bits are filled, and the
        // result is -1.
        if(ValueType[0]=='S'){ int bits=Count*16; if(bits<64 && ((long)raw&(1L<<(bits-1)))!=0)raw|=ulong.MaxValue<<bits; return ((long)raw).ToString(CultureInfo.InvariantCulture); }
        return raw.ToString(CultureInfo.InvariantCulture);
    }
    public static IReadOnlyList<RegisterValueDefinition> FromTemplate(InverterManufacturerTemplate template)
    {
        // The lookup is keyed by CompositeKey and probed with MakeKey. owned records each word
        // already claimed by a typed value.
        var values=new List<RegisterValueDefinition>(); var owned=new HashSet<uint>(); var lookup=template.Registers.GroupBy(r=>r.CompositeKey).ToDictionary(g=>g.Key,g=>g.ToArray());
        foreach(var r in template.Registers)
        {
            if(string.IsNullOrWhiteSpace(r.ValueType)) { if(r.ValueRegisterCount!=0||!string.IsNullOrWhiteSpace(r.WordOrder)) throw new FormatException("template 0x"+r.Address.ToString()+" value metadata requires valueType"); continue; }
            var vd=new RegisterValueDefinition(r.FuncCode,r.Address,r.ValueType,r.WordOrder); if(r.ValueRegisterCount!=vd.Count)throw new FormatException("template 0x"+r.Address.ToString()+" quantity mismatch");
            // Each covered word must match exactly one template row and belong to no earlier
            // value.
            for(int i=0;i<vd.Count;i++){ uint k=RegisterDefinition.MakeKey(r.FuncCode,(ushort)(r.Address+i)); if(!lookup.TryGetValue(k,out var blocks)||blocks.Length!=1)throw new FormatException("value overlaps missing register at 0x"+(r.Address+i).ToString()); if(!owned.Add(k))throw new FormatException("overlapping register value type at 0x"+(r.Address+i).ToString()); }
            values.Add(vd);
        }
        return values;
    }
}
