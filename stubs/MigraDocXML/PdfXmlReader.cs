/*
 * Stand-in for MigraDocXML's PdfXmlReader, which no registry serves. It reads a layout XML file and
 * builds a MigraDoc document from it, taking every value from the data source. The layout holds:
 *   Document (Font)         > Section > Header | Footer | Paragraph | Table
 *   Paragraph (Bold, Size, SpaceBefore, SpaceAfter): text, PageField
 *   Table (Columns="4cm,8cm") > Row > Cell (Bold): text
 *   ForEach (In, Var, Except): repeats its children for each item of an array or property of an object
 *   If (Has): keeps its children only when the value exists and is not empty
 * Text holds {expressions}: a path such as Layout.Title or $item.Value.Name, a lookup by a key
 * taken from the data such as Translations[$item.Key], and a fallback such as {a ?? b}.
 * A property bound by ForEach has Key and Value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using EvalScript.Evaluating;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MigraDocXML
{
    public class PdfXmlReader
    {
        private static readonly Regex Expression = new Regex(@"\{([^{}]+)\}");
        private static readonly Regex Segment = new Regex(@"^(\$?\w+)(?:\[(.+)\])?$");
        private readonly string _layoutFile;

        public PdfXmlReader(string layoutFile)
        {
            _layoutFile = layoutFile;
        }

        public Document Run(EvalObject data)
        {
            var layout = XDocument.Load(_layoutFile).Root;
            var scope = new Scope(data.Data, new Dictionary<string, JToken>());
            var model = new MigraDoc.DocumentObjectModel.Document();

            var font = Interpolate((string)layout.Attribute("Font"), scope);
            if (!string.IsNullOrEmpty(font))
            {
                model.Styles[StyleNames.Normal].Font.Name = font;
            }

            Expand(layout, scope, (element, s) =>
            {
                var section = model.AddSection();
                Expand(element, s, (child, cs) => AddSectionElement(section, child, cs));
            });
            return new Document(model);
        }

        private static void AddSectionElement(Section section, XElement element, Scope scope)
        {
            switch (element.Name.LocalName)
            {
                case "Header":
                    Expand(element, scope, (child, s) => AddBlock(section.Headers.Primary.Elements, child, s));
                    break;
                case "Footer":
                    Expand(element, scope, (child, s) => AddBlock(section.Footers.Primary.Elements, child, s));
                    break;
                default:
                    AddBlock(section.Elements, element, scope);
                    break;
            }
        }

        private static void AddBlock(DocumentElements elements, XElement element, Scope scope)
        {
            switch (element.Name.LocalName)
            {
                case "Paragraph":
                    FillParagraph(elements.AddParagraph(), element, scope);
                    break;
                case "Table":
                    AddTable(elements.AddTable(), element, scope);
                    break;
                default:
                    throw new InvalidOperationException($"Unknown layout element {element.Name.LocalName}");
            }
        }

        private static void AddTable(Table table, XElement element, Scope scope)
        {
            foreach (var width in ((string)element.Attribute("Columns") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                table.AddColumn(Unit.Parse(width.Trim()));
            }

            Expand(element, scope, (rowElement, rowScope) =>
            {
                var row = table.AddRow();
                var index = 0;
                Expand(rowElement, rowScope, (cellElement, cellScope) =>
                {
                    FillParagraph(row.Cells[index++].AddParagraph(), cellElement, cellScope);
                });
            });
        }

        private static void FillParagraph(Paragraph paragraph, XElement element, Scope scope)
        {
            if ((bool?)element.Attribute("Bold") == true)
            {
                paragraph.Format.Font.Bold = true;
            }

            var size = (double?)element.Attribute("Size");
            if (size.HasValue)
            {
                paragraph.Format.Font.Size = size.Value;
            }

            paragraph.Format.SpaceBefore = Unit.FromPoint((double?)element.Attribute("SpaceBefore") ?? 0);
            paragraph.Format.SpaceAfter = Unit.FromPoint((double?)element.Attribute("SpaceAfter") ?? 0);

            foreach (var node in element.Nodes())
            {
                if (node is XText text)
                {
                    paragraph.AddText(Interpolate(Regex.Replace(text.Value, @"\s+", " "), scope));
                }
                else if (node is XElement field && field.Name.LocalName == "PageField")
                {
                    paragraph.AddPageField();
                }
            }
        }

        /// <summary>
        /// Hands each child element to the action, repeating ForEach children and dropping If
        /// children whose value is missing.
        /// </summary>
        private static void Expand(XElement parent, Scope scope, Action<XElement, Scope> action)
        {
            foreach (var element in parent.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "ForEach":
                        var name = (string)element.Attribute("Var") ?? "item";
                        var except = ((string)element.Attribute("Except") ?? "").Split(',');
                        var items = Resolve((string)element.Attribute("In"), scope);
                        var children = items is JObject obj ? obj.Properties().Where(p => !except.Contains(p.Name)).Cast<JToken>() : items?.Children() ?? Enumerable.Empty<JToken>();
                        foreach (var item in children.ToList())
                        {
                            Expand(element, scope.With(name, item), action);
                        }
                        break;
                    case "If":
                        if (Text(Resolve((string)element.Attribute("Has"), scope)) != "")
                        {
                            Expand(element, scope, action);
                        }
                        break;
                    default:
                        action(element, scope);
                        break;
                }
            }
        }

        private static string Interpolate(string text, Scope scope)
        {
            return text == null ? null : Expression.Replace(text, match => Evaluate(match.Groups[1].Value, scope));
        }

        /// <summary>
        /// Only paths, bracketed key lookups and "??" fallbacks are understood here; EvalScript's
        /// operators and calls are not evaluated.
        /// </summary>
        private static string Evaluate(string expression, Scope scope)
        {
            foreach (var choice in expression.Split(new[] { "??" }, StringSplitOptions.None))
            {
                var value = Text(Resolve(choice.Trim(), scope));
                if (value != "")
                {
                    return value;
                }
            }

            return "";
        }

        private static JToken Resolve(string path, Scope scope)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            JToken token = null;
            var first = true;
            foreach (var part in SplitPath(path))
            {
                var match = Segment.Match(part);
                if (!match.Success)
                {
                    throw new FormatException($"Bad layout path '{path}'");
                }

                var name = match.Groups[1].Value;
                if (first)
                {
                    token = name.StartsWith("$") ? scope.Variable(name.Substring(1)) : Child(scope.Root, name);
                    first = false;
                }
                else
                {
                    token = Child(token, name);
                }

                if (match.Groups[2].Success)
                {
                    token = Child(token, Text(Resolve(match.Groups[2].Value, scope)));
                }
            }

            return token;
        }

        private static IEnumerable<string> SplitPath(string path)
        {
            var depth = 0;
            var start = 0;
            for (var i = 0; i < path.Length; i++)
            {
                depth += path[i] == '[' ? 1 : path[i] == ']' ? -1 : 0;
                if (path[i] == '.' && depth == 0)
                {
                    yield return path.Substring(start, i - start);
                    start = i + 1;
                }
            }

            yield return path.Substring(start);
        }

        private static JToken Child(JToken token, string name)
        {
            if (token is JProperty property)
            {
                return name == "Key" ? new JValue(property.Name) : name == "Value" ? property.Value : null;
            }

            return token is JObject obj ? obj[name] : null;
        }

        private static string Text(JToken token)
        {
            switch (token)
            {
                case null:
                    return "";
                case JProperty property:
                    return property.Name;
                case JValue value when value.Type == JTokenType.Date:
                    return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case JValue value:
                    return Convert.ToString(value.Value, CultureInfo.InvariantCulture) ?? "";
                default:
                    return token.ToString(Formatting.None);
            }
        }

        private class Scope
        {
            private readonly Dictionary<string, JToken> _variables;

            public Scope(JToken root, Dictionary<string, JToken> variables)
            {
                Root = root;
                _variables = variables;
            }

            public JToken Root { get; }

            public JToken Variable(string name)
            {
                return _variables.TryGetValue(name, out var value) ? value : null;
            }

            public Scope With(string name, JToken value)
            {
                return new Scope(Root, new Dictionary<string, JToken>(_variables) { [name] = value });
            }
        }
    }
}
