/*
 * LINQ to XML helpers: filtering a node's child elements or attributes by wildcard on their local
 * names, walking from a node up through its parent elements, and building a dotted path from that
 * walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace System.Xml.Linq
{
    public static class XmlExtension
    {
        /// <summary>
        /// 返回与Wildcard匹配的节点
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="wildcard"></param>
        /// <returns></returns>
        public static IEnumerable<XElement> MatchElementsWithWildcard(this XElement elem, string wildcard)
        {
            // Only direct children are tested, with MatchByWildcard, so the match ignores case.
            return elem.Elements().Where(e => e.Name.LocalName.MatchByWildcard(wildcard));
        }

        /// <summary>
        /// 返回与Wildcard匹配的特性
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="wildcard"></param>
        /// <returns></returns>
        public static IEnumerable<XAttribute> MatchAttributesWithWildcard(this XElement elem, string wildcard)
        {
            return elem.Attributes().Where(e => e.Name.LocalName.MatchByWildcard(wildcard));
        }

        public static IEnumerable<XObject> Tracing(this XObject xobj)
        {
            while (xobj != null)
            {
                yield return xobj;
                // Parent is the containing element, so the walk stops after the root element and
                // never yields the XDocument.
                xobj = xobj.Parent;
            }
        }

        /// <summary>
        /// 获取节点集合路径信息
        /// </summary>
        /// <param name="xobj"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string GetPath(this XObject xobj, string separator = ".")
        {
            // Reversed to run from the root down; Name.ToString() includes any namespace in
            // braces, e.g. attribute id on item under root gives "root.item.id".
            return xobj.Tracing().Reverse().Select(n => n is XAttribute a ? a.Name.ToString() : n is XElement e ? e.Name.ToString() : n.ToString()).Join(separator);
        }
    }
}
