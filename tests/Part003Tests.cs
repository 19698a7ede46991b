/*
 * Checks that the networking contracts survive a write and a read through a stream, and that their
 * data accessors convert stored values. Each round trip goes through RoundTrip: it serializes into
 * a memory stream, appends a marker byte, rewinds and deserializes into a fresh instance. A reader
 * that takes too few or too many bytes then fails on the marker. Event and AssertEventEqual build
 * and compare a filled-in event, and the event, device list and conversion tests reuse them. The
 * culture is changed only inside a try block and restored in finally, so the rest of the test runs
 * under the previous culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using IXROREN.neXt.Interfaces;
using NetworkCommsDotNet.DPSBase;
using NetworkingDataContracts;
using NetworkingDataContracts.GamePlugin;
using NetworkingDataContracts.vFIP;
using Xunit;

namespace Tests
{
    public class ContractTests
    {
        /// <summary>
        /// Writes the contract, reads it into a new one and checks that the reader took all that was written.
        /// </summary>
        private static T RoundTrip<T>(T value) where T : IExplicitlySerialize, new()
        {
            using (var ms = new MemoryStream())
            {
                value.Serialize(ms);
                // The marker 0xEE sits right after the written contract. If Deserialize reads past
                // its own data it swallows the marker, and if it stops short the next byte is not
                // 0xEE, so both cases fail the assertion below.
                ms.WriteByte(0xEE);
                ms.Position = 0;
                // The new() constraint lets the helper make an empty instance for Deserialize to
                // fill, so every asserted value must come from the stream.
                var result = new T();
                result.Deserialize(ms);
                Assert.Equal(0xEE, ms.ReadByte());
                return result;
            }
        }

        /// <summary>
        /// The trigger holds two semicolon-separated parts, and the data holds a double, a string
        /// with a space and a null value; priority, severity and type are set explicitly, so each
        /// property AssertEventEqual checks has a value to lose.
        /// </summary>
        private static NetworkEvent Event(string key) =>
            new NetworkEvent(key, "Name", "1;2", new Dictionary<string, object> { { "num", 1.5 }, { "text", "a b" }, { "none", null } })
            { EventPriority = EventPriority.High, EventSeverity = EventSeverity.Fatal, EventType = "Type" };

        private static void AssertEventEqual(NetworkEvent expected, NetworkEvent actual)
        {
            Assert.Equal(expected.ToString(), actual.ToString());
            Assert.Equal(expected.EventPriority, actual.EventPriority);
            Assert.Equal(expected.EventType, actual.EventType);
            Assert.Equal(expected.EventSeverity, actual.EventSeverity);
            // Assert.Equal on two dictionaries compares their entries, so an entry the read side
            // lost, or read back with another type (for example 1.5 as text), fails here.
            Assert.Equal(expected.EventData, actual.EventData);
        }

        [Fact]
        public void ConnectContractsRoundTrip()
        {
            var connect = new NetworkConnect { ClientName = "client", RemoteApiVersion = ContractConstants.RemoteApiVersion, ContractName = "vFIP", ContractVersion = new Version(6, 1) }
                .WithData("ID", Guid.Empty).WithData("port", 5000);
            var read = RoundTrip(connect);
            Assert.Equal(connect.ToString(), read.ToString());
            // Keys are read in a different case from how they were stored ("port" as "PORT", "ID"
            // as "id"), so lookup ignores case; a key that was never added gives default(int), 0.
            Assert.Equal(5000, read.GetData<int>("PORT"));
            Assert.Equal(Guid.Empty, read.GetData<Guid>("id"));
            Assert.Equal(0, read.GetData<int>("missing"));

            // The double is stored and read back under a culture whose decimal separator is a
            // comma; 2.5 must still come back as 2.5, so storing and reading a double must not
            // depend on the current culture.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2.5, new NetworkConnect().WithData("d", 2.5).GetData<double>("d"));
            }
            finally
            {
                // Restored in finally so a failed assertion cannot leave the changed culture
                // behind for later code on this thread.
                CultureInfo.CurrentCulture = culture;
            }

            // The result code goes in through the constructor and the remote version through a
            // property; both must be read back.
            var response = RoundTrip(new NetworkConnectResponse(RemoteServiceResult.CONNECTION_BUSY) { RemoteVersion = "2.0" });
            Assert.Equal(RemoteServiceResult.CONNECTION_BUSY, response.Result);
            Assert.Equal("2.0", response.RemoteVersion);

            var service = RoundTrip(new RemoteServiceResponse { HasError = true, Error = "failed", Value = 3.25 });
            Assert.True(service.HasError);
            Assert.Equal("failed", service.Error);
            Assert.Equal(3.25, service.Value);
        }

        [Fact]
        public void NetworkDataRoundTripsAPayloadLargerThanOneChunk()
        {
            // (byte)(i * 7) keeps the low 8 bits, so i = 37 gives 259, stored as 3. The 200000
            // bytes form a varying pattern, which makes shifted, cut or reordered data fail the
            // comparison.
            var payload = Enumerable.Range(0, 200000).Select(i => (byte)(i * 7)).ToArray();
            var read = RoundTrip(new NetworkData(payload) { Name = "image" });
            Assert.Equal("image", read.Name);
            Assert.Equal(payload, read.Data);
            Assert.True(read.IsValid);
            // An instance built without a payload must still round-trip and report IsValid false,
            // so the empty case is written and read like any other.
            Assert.False(RoundTrip(new NetworkData()).IsValid);
        }

        [Fact]
        public void EventsRoundTrip()
        {
            AssertEventEqual(Event("E1"), RoundTrip(Event("E1")));

            // The generic event type goes through the same helper, so its key, trigger and the
            // entry added through AddData must all survive.
            var obj = new NetworkEventObj<XBatchEntry> { EventKey = "OBJ", EventTrigger = "T" };
            obj.AddData("x", 2.0);
            AssertEventEqual(obj, RoundTrip(obj));
        }

        [Fact]
        public void GamePluginContractsRoundTrip()
        {
            var monitor = new XBatchMonitor { BatchID = Guid.NewGuid() };
            monitor.BatchEntries.Add(new XBatchEntry(3, "sim/cockpit/x", GamePluginTypeID.Long));
            var readMonitor = RoundTrip(monitor);
            Assert.Equal(monitor.BatchID, readMonitor.BatchID);
            // Each read entry is projected to an (index, data ref, value type) tuple; Single also
            // proves that exactly one entry was read back.
            Assert.Equal((3, "sim/cockpit/x", GamePluginTypeID.Long), readMonitor.BatchEntries.Select(e => (e.Index, e.DataRef, e.ValueType)).Single());

            var update = new XBatchUpdate(Guid.NewGuid());
            update.Values[3] = "1.5";
            update.Values[4] = null;
            var readUpdate = RoundTrip(update);
            Assert.Equal(update.BatchID, readUpdate.BatchID);
            // The null stored under key 4 is expected back as an empty string, while key 3 keeps
            // its text unchanged.
            Assert.Equal(new Dictionary<int, string> { { 3, "1.5" }, { 4, "" } }, readUpdate.Values);

            var setup = new XSetupRecord();
            // The first dataref fills every property, including a double current value; the second
            // is string-typed with a DataSize, so both value kinds are written and read.
            setup.Datarefs.Add(new XDataRefModel { Name = "num", Description = "d", DefaultUnit = "ft", ReadOnly = true, NumberOfChilds = 2, ValueType = GamePluginTypeID.Double, CurrentValue = 12.5, Disposable = true });
            setup.Datarefs.Add(new XDataRefModel { Name = "str", ValueType = GamePluginTypeID.StringUTF8, CurrentValue = "N123", DataSize = 40 });
            setup.Commands.Add(new XCommandRefModel { Name = "sim/lights/landing_on" });
            var readSetup = RoundTrip(setup);
            // Each dataref is reduced to one string of its ToString, description, read-only flag,
            // current value and disposable flag; the two sequences match only when these agree
            // entry by entry, in order.
            Assert.Equal(setup.Datarefs.Select(d => d.ToString() + d.Description + d.ReadOnly + d.CurrentValue + d.Disposable),
                readSetup.Datarefs.Select(d => d.ToString() + d.Description + d.ReadOnly + d.CurrentValue + d.Disposable));
            // The string-typed entry is checked separately for IsString and for the DataSize of 40
            // set above.
            Assert.True(readSetup.Datarefs[1].IsString);
            Assert.Equal(40, readSetup.Datarefs[1].DataSize);
            Assert.Equal("sim/lights/landing_on", readSetup.Commands.Single().GetName());
        }

        [Fact]
        public void VFipContractsRoundTrip()
        {
            // The first device carries a type, a data entry and a setup event, and the second only
            // a serial, so a full item and a sparse item pass through the same list.
            var device = new vFIPDevice { Serial = "SN1", DeviceType = VirtualDeviceType.RADIO };
            device.DeviceData["Page"] = "2";
            device.DeviceSetupEvents.Add(Event("SETUP"));
            var list = new vFIPDeviceList { device, new vFIPDevice { Serial = "SN2" } };
            var readList = RoundTrip(list);
            Assert.Equal(new[] { "SN1", "SN2" }, readList.Select(d => d.Serial));
            Assert.Equal(VirtualDeviceType.RADIO, readList[0].DeviceType);
            // Data stored under "Page" is read as "page", so device data lookup ignores case.
            Assert.Equal("2", readList[0].DeviceData["page"]);
            AssertEventEqual(Event("SETUP"), readList[0].DeviceSetupEvents.Single());

            var data = new[] { new vFIPUpdate_Data { Index = 1, Value = 4.5 }, new vFIPUpdate_Data { Index = 2, Value = "ALT" } };
            var update = RoundTrip(new vFIPUpdate("SN1", 77, data));
            Assert.Equal(("SN1", 77L), (update.Serial, update.Frame));
            // A double and a string share one update; 4.5 must come back as a double and "ALT" as
            // a string, and the indexes must keep their order.
            Assert.Equal(new object[] { 4.5, "ALT" }, update.Data.Select(d => d.Value));
            Assert.Equal(new[] { 1, 2 }, update.Data.Select(d => d.Index));
            // A default update goes through two round trips; both must complete, and Data must end
            // up an empty collection, because Assert.Empty fails on null.
            Assert.Empty(RoundTrip(RoundTrip(new vFIPUpdate())).Data);
        }

        [Fact]
        public void EventDataConvertsListsAndFallsBackToTheDefault()
        {
            var guid = Guid.NewGuid();
            // The stored values are a GUID and a version as strings, a string that parses as
            // neither, a null, a DateTime and a char.
            var e = NetworkEvent.Create("K").WithData("id", guid.ToString()).WithData("ver", "1.2.3").WithData("bad", "x").WithData("skipped", null)
                .WithData("when", new DateTime(2026, 12, 18, 15, 8, 0)).WithData("char", 'x');
            // The indexer stores a list; after the round trip it reads back as the
            // semicolon-joined text, and GetDataAsList splits it again.
            e["list"] = new List<string> { "a", "b", "c" };
            e = RoundTrip(e);

            // "id" was stored and "ID" is read, and the stored strings are parsed into a Guid and
            // a Version on the way out.
            Assert.Equal(guid, e.GetData<Guid>("ID"));
            Assert.Equal(new Version(1, 2, 3), e.GetData<Version>("ver"));
            // "x" cannot convert, so the supplied default 7 comes back; without a supplied default
            // the result is default(T), here Guid.Empty.
            Assert.Equal(7, e.GetData("bad", 7));
            Assert.Equal(Guid.Empty, e.GetData<Guid>("bad"));
            Assert.Equal(5, e.GetData("missing", 5));
            Assert.Equal(new DateTime(2026, 12, 18, 15, 8, 0), e.GetData<DateTime>("when"));
            Assert.Equal('x', e.GetData<char>("char"));
            // The null added under "skipped" is not present after the round trip.
            Assert.False(e.EventData.ContainsKey("skipped"));
            Assert.Equal("a;b;c", e["list"]);
            Assert.Equal(new List<string> { "a", "b", "c" }, e.GetDataAsList("list"));
            // A missing key gives an empty list rather than null.
            Assert.Empty(e.GetDataAsList("missing"));
        }

        [Fact]
        public void KeyMacroComesFromTheTriggerAndData()
        {
            // The event converts implicitly to a key macro. The trigger "17;65" becomes the key
            // codes, while DURATION (the double 100.0) and repeat (the string "3") become ints
            // through case-insensitive lookup. With no pause entry, the pause is 0 and IsPause is
            // false.
            NetworkKeyMacro macro = new NetworkEvent("K", "N", "17;65").WithData("DURATION", 100.0).WithData("repeat", "3");
            Assert.Equal(new[] { 17, 65 }, macro.Keys);
            Assert.Equal((100, 0, 3, false), (macro.Duration, macro.Pause, macro.Repeat, macro.IsPause));

            // With an empty trigger and a PAUSE entry of 250, the macro is a pause of 250.
            NetworkKeyMacro pause = new NetworkEvent("K", "N", "").WithData("PAUSE", 250);
            Assert.True(pause.IsPause);
            Assert.Equal(250, pause.Pause);
        }

        [Fact]
        public void VersionSurrogateOfNullIsZero()
        {
            VersionSurrogate surrogate = (Version)null;
            Assert.Equal("0.0.0.0", surrogate.Version);
            Version version = surrogate;
            Assert.Equal(new Version(0, 0, 0, 0), version);
            Assert.Equal(new Version(2, 1), (Version)(VersionSurrogate)new Version(2, 1));
        }
    }
}
