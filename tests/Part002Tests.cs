/*
 * Tests the option list and the XML serialization helpers through small types declared here.
 * SerializableList is checked for case-insensitive keys, merging, typed reads with fallbacks and
 * change events. Each helper type exercises one feature: Node the serialization callbacks, Animal
 * and its subclasses extra types, ExportOnly purpose-dependent writing and after-load calls,
 * ItemAB and ItemBA order-insensitive comparison, and IShape, Circle and Drawing extension types
 * wrapped in XmlAnyObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using IXROREN.neXt.Interfaces;
using IXROREN.neXt.Xml;
using Xunit;

namespace Tests
{
    public class OptionListTests
    {
        private static SerializableList<SerializableOption> List(params (string key, object value)[] options)
        {
            var list = new SerializableList<SerializableOption>();
            foreach (var (key, value) in options)
            {
                list.SetOption(key, value);
            }
            return list;
        }

        [Fact]
        public void KeysIgnoreCaseAndNullRemoves()
        {
            // Keys compare without regard to case: the second entry replaces the value "a" with
            // "b", but the key keeps its first spelling, Name.
            var list = List(("Name", "a"), ("NAME", "b"), ("Count", 3));
            Assert.Equal(new[] { "Name", "Count" }, list.Keys);
            Assert.Equal("b", list["name"].ValueString);
            Assert.True(list.HasOption("COUNT"));

            // Setting null removes the option and still reports true.
            Assert.True(list.SetOption("count", null));
            Assert.False(list.HasOption("Count"));
            Assert.Single(list);
        }

        [Fact]
        public void MergeAddsMissingAndUpdatesOnlyWhenAsked()
        {
            var list = List(("A", 1));
            var other = List(("a", 2), ("B", 3));
            // Merge adds B as a copy, not the same object, and leaves the existing A at 1 because
            // by default it does not update; true means something was added.
            Assert.True(list.Merge(other));
            Assert.Equal(1, list.GetOption<int>("A"));
            Assert.Equal(3, list.GetOption<int>("B"));
            Assert.NotSame(other["B"], list["B"]);

            // There is nothing to add and no update was asked for, so the result is false.
            Assert.False(list.Merge(List(("A", 5))));
            // The cast picks the overload that takes updateExisting; with it, A becomes 5 and the
            // merge reports true.
            Assert.True(list.Merge((IReadOnlyList<IXROREN.neXt.Interfaces.Base.ISerializableOption>)List(("A", 5)), updateExisting: true));
            Assert.Equal(5, list.GetOption<int>("A"));
        }

        [Fact]
        public void TypedValuesConvertAndFallBack()
        {
            // Strings are converted on read: "1" and "TRUE" both read as true, "1.2.3" as a
            // Version and "warning" as the enum member Warning.
            var list = List(("D", 2.5), ("Flag", "1"), ("Yes", "TRUE"), ("Ver", "1.2.3"), ("Sev", "warning"), ("Bad", "x"), ("Big", "99999999999"));
            Assert.Equal(2.5, list.GetOption<double>("d"));
            Assert.True(list.GetOption<bool>("Flag"));
            Assert.True(list.GetOption<bool>("Yes"));
            Assert.Equal(new Version(1, 2, 3), list.GetOption<Version>("Ver"));
            Assert.Equal(EventSeverity.Warning, list.GetOption<EventSeverity>("Sev"));
            // A value that fails to convert gives the type's default, or the default passed in:
            // "x" is no int, and 99999999999 exceeds int.MaxValue of 2147483647, so GetValue(7)
            // gives 7 for both.
            Assert.Equal(0, list.GetOption<int>("Bad"));
            Assert.Equal(7, list["Bad"].GetValue(7));
            Assert.Equal(7, list["Big"].GetValue(7));
            Assert.Equal(7, list.GetOption("Missing", 7));
            Assert.Equal(4, new SerializableOption("K", "4").GetValue<int>());
            Assert.Equal(0xFEDCBA9876543210ul, new SerializableOption("K") { AsUInt64 = 0xFEDCBA9876543210ul }.AsUInt64);
        }

        [Fact]
        public void ValueChangedOnlyOnARealChange()
        {
            var option = new SerializableOption("K");
            var seen = new List<string>();
            option.OnValueChanged += (sender, oldVal, newVal) => seen.Add(oldVal + ">" + newVal);
            Assert.True(option.SetValue(1.5));
            // 1.5 given as a string equals the stored double, so no change is reported and no
            // event is raised; the first event's empty old value prints as nothing.
            Assert.False(option.SetValue("1.5"));
            Assert.True(option.SetValue(2));
            Assert.Equal(new[] { ">1.5", "1.5>2" }, seen);
        }
    }

    public class Node : IXmlBeforeSerializationCallBack, IXmlAfterSerializationCallBack, IXmlDeserializationCallBack
    {
        [XmlAttribute] public string Name { get; set; }
        public List<Node> Children { get; set; } = new List<Node>();
        /// <summary>
        /// Parent is not written, so the child's back link to root never enters the XML;
        /// OnDeserialized sets it again from the parent object.
        /// </summary>
        [XmlIgnore] public Node Parent { get; set; }
        [XmlIgnore] public List<string> Calls = new List<string>();
        public void OnBeforeSerializing(object sender, object parent) => Calls.Add("before " + (parent as Node)?.Name);
        public void OnAfterSerializing(object sender, object parent) => Calls.Add("after " + (parent as Node)?.Name);
        public void OnDeserialized(object sender, object parent) { Calls.Add("loaded " + (parent as Node)?.Name); Parent = parent as Node; }
    }

    public class Animal { public string Name { get; set; } }
    public class Dog : Animal { public bool Barks { get; set; } }
    public class Cat : Animal { }
    public class Kennel { public Animal Resident { get; set; } }

    public class ExportOnly : IConditionalSerialize, IXmlAfterLoading
    {
        public string Text { get; set; } = "t";
        [XmlIgnore] public bool Loaded;
        /// <summary>
        /// Only the Export purpose writes this object; Normal gives an empty string.
        /// </summary>
        public bool ShouldSerializeThis(XmlSerilizationPurpose purpose) => purpose == XmlSerilizationPurpose.Export;
        public void OnAfterLoading() => Loaded = true;
    }

    /// <summary>
    /// Both map to the root element Item with the same members, declared in opposite order, so
    /// their XML differs only in order.
    /// </summary>
    [XmlRoot("Item")] public class ItemAB { [XmlAttribute] public string A { get; set; } [XmlAttribute] public string B { get; set; } public int X { get; set; } public int Y { get; set; } }
    [XmlRoot("Item")] public class ItemBA { public int Y { get; set; } public int X { get; set; } [XmlAttribute] public string B { get; set; } [XmlAttribute] public string A { get; set; } }

    public interface IShape : IXmlAnyObject { }
    public class Circle : IShape { public double Radius { get; set; } }
    public class Drawing { public string Title { get; set; } public XmlAnyObject<IShape> Shape { get; set; } }

    public class XmlSerializerTests
    {
        [Fact]
        public void CallbackSerializerCallsTheCallbacksOnTheTree()
        {
            var child = new Node { Name = "child" };
            var root = new Node { Name = "root", Children = { child } };
            child.Parent = root;
            var serializer = typeof(Node).GetCallbackSerializer().WithCallbacks();
            var writer = new StringWriter();
            serializer.Serialize(writer, root);
            // The root has no parent, so its entries end in an empty name; the child sees root as
            // its parent both before and after writing.
            Assert.Equal(new[] { "before ", "after " }, root.Calls);
            Assert.Equal(new[] { "before root", "after root" }, child.Calls);

            var read = (Node)serializer.Deserialize(new StringReader(writer.ToString()));
            // Reading calls only OnDeserialized, which rebuilds the child's Parent link to the new
            // root.
            Assert.Equal(new[] { "loaded " }, read.Calls);
            Assert.Equal(new[] { "loaded root" }, read.Children[0].Calls);
            Assert.Same(read, read.Children[0].Parent);
        }

        /// <summary>
        /// The serializers are made in this separate method and only WeakReferences leave it, so no
        /// local in the test holds them; the test passes if fewer than 25 of the 50 survive two
        /// collections with finalizers run between them.
        /// </summary>
        private static WeakReference[] CallbackSerializers(int count) =>
            Enumerable.Range(0, count).Select(i => new WeakReference(typeof(Node).GetCallbackSerializer())).ToArray();

        [Fact]
        public void CallbackSerializersSharingAnInnerSerializerAreFreed()
        {
            var serializers = CallbackSerializers(50);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Assert.True(serializers.Count(x => x.IsAlive) < 25);
        }

        [Fact]
        public void RegisteredAndGivenExtraTypesReachTheSerializers()
        {
            // Resident is declared as Animal, so a Dog can be written and read back only once it
            // is registered as an extra type.
            XmlSerializationManager.RegisterExtraType<Dog>();
            string xml = new Kennel { Resident = new Dog { Name = "Rex", Barks = true } }.SerializeObject(XmlSerilizationPurpose.Normal);
            Assert.True(Assert.IsType<Dog>(xml.DeserializeObject<Kennel>().Resident).Barks);

            // a serializer made with other extra types is not taken for these
            Assert.Contains("\"Cat\"", new Kennel { Resident = new Cat() }.SerializeObject(new[] { typeof(Cat) }, XmlSerilizationPurpose.Normal));
        }

        [Fact]
        public void ConditionalObjectIsWrittenOnlyForItsPurpose()
        {
            Assert.Equal(string.Empty, new ExportOnly().SerializeObject(XmlSerilizationPurpose.Normal));
            Assert.Contains("<Text>t</Text>", new ExportOnly().SerializeObject(XmlSerilizationPurpose.Export));
        }

        [Fact]
        public void LoadObjectGivesANewInstanceOnNullOrBadInputAndCallsAfterLoading()
        {
            // LoadObject returns a fresh instance for a null stream and for unparsable XML; in the
            // bad case Text keeps its initial "t" and OnAfterLoading is not called, while a good
            // read calls it.
            Assert.NotNull(XmlSerializationManager.LoadObject<ExportOnly>(null));
            var bad = XmlSerializationManager.LoadObject<ExportOnly>(new MemoryStream(Encoding.UTF8.GetBytes("<ExportOnly><Text>")));
            Assert.Equal("t", bad.Text);
            Assert.False(bad.Loaded);

            var loaded = XmlSerializationManager.LoadObject<ExportOnly>(new MemoryStream(Encoding.UTF8.GetBytes("<ExportOnly><Text>x</Text></ExportOnly>")));
            Assert.Equal("x", loaded.Text);
            Assert.True(loaded.Loaded);

            var open = new MemoryStream(Encoding.UTF8.GetBytes("<ExportOnly><Text>y</Text></ExportOnly>"));
            Assert.Equal("y", XmlSerializationManager.LoadObject<ExportOnly>(open, closeStream: false).Text);
            // With closeStream false the MemoryStream stays open, as CanRead shows; a disposed
            // MemoryStream reports false.
            Assert.True(open.CanRead);
        }

        [Fact]
        public void DeserializeObjectOfBadXmlGivesDefaultAndSetsLastError()
        {
            // LastError is cleared first, so the check below sees only this call's error.
            XmlSerializationManager.LastError = string.Empty;
            Assert.Null("<ItemAB><X>1".DeserializeObject<ItemAB>());
            Assert.NotEqual(string.Empty, XmlSerializationManager.LastError);
            // The root element has to match the XmlRoot name Item, not the class name.
            Assert.Equal(2, "<Item><Y>2</Y></Item>".DeserializeObject<ItemAB>().Y);
        }

        [Fact]
        public void XmlEqualityIgnoresAttributeAndElementOrder()
        {
            Assert.True(new ItemAB { A = "a", B = "b", X = 1, Y = 2 }.IsXmlObjectEqual(new ItemBA { A = "a", B = "b", X = 1, Y = 2 }));
            Assert.False(new ItemAB { A = "a", B = "b", X = 1, Y = 2 }.IsXmlObjectEqual(new ItemBA { A = "a", B = "b", X = 2, Y = 1 }));
            Assert.False(new ItemAB().IsXmlObjectEqual(null));
            Assert.True("<R b='2' a='1'><Y/><X>1</X></R>".IsXmlEqual("<R a='1' b='2'><X>1</X><Y/></R>"));
        }

        [Fact]
        public void XmlAnyObjectRoundTripsARegisteredExtensionType()
        {
            // Circle is registered for IShape under the element name Round, which is written
            // inside Shape.
            XmlSerializationManager.RegisterExtensionType(typeof(IShape), typeof(Circle), "Round");
            var drawing = new Drawing { Title = "d", Shape = new XmlAnyObject<IShape>(new Circle { Radius = 2.5 }) };
            string xml = drawing.SerializeObject(XmlSerilizationPurpose.Normal);
            Assert.Contains("<Shape>", xml);
            Assert.Contains("<Round>", xml);

            var read = xml.DeserializeObject<Drawing>();
            Assert.Equal("d", read.Title);
            Assert.Equal(2.5, Assert.IsType<Circle>(read.Shape.Value).Radius);

            // An element with no registered type leaves Shape's Value null without failing the
            // whole read.
            Assert.Null("<Drawing><Shape><Unknown /></Shape><Title>t</Title></Drawing>".DeserializeObject<Drawing>().Shape.Value);
        }
    }
}
