/*
 * Pairs a member name with its type description; Structure type descriptions hold lists of these
 * named members.
 */
using System;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    public sealed class Dlt698MemberSpec
    {
        public string Name { get; set; }
        public Dlt698TypeSpec Type { get; set; }

        public static Dlt698MemberSpec Create(string name, Dlt698TypeSpec type)
        {
            return new Dlt698MemberSpec { Name = name, Type = type };
        }
    }
}
