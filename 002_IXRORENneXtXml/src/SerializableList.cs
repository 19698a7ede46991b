/*
 * Keeps options in a list that can also be addressed by key. Keys are matched ignoring case, using
 * culture-sensitive string.Compare. The string indexer is the core: its getter returns the first
 * match or null, and its setter replaces the first match or appends. Merge, SetOption and the
 * interface indexer all write through that setter. Every lookup scans a ToList snapshot from the
 * start.
 */
namespace IXROREN.neXt.Xml;

using System;
using System.Collections.Generic;
using System.Linq;
using IXROREN.neXt.Interfaces;
using IXROREN.neXt.Interfaces.Base;

public class SerializableList<T> : List<T>, ISerializableList where T : class, ISerializableOptionBase, new() {
    public SerializableList() : base() { }
    public SerializableList(IEnumerable<T> collection) : this() { AddRange(collection); }

    /// <summary>
    /// Copies each option of other that this list lacks, or every option when updateExisting is
    /// true. Each copy is a clone, so the two lists never share instances. Returns true when
    /// anything was written, even if the clone equals what it replaced.
    /// </summary>
    public bool Merge(SerializableList<T> other, bool updateExisting = false) {
        var changed = false;
        foreach (var option in other.ToList()) {
            if (!ContainsKey(option.Key) || updateExisting) {
                this[option.Key] = (T)((ICloneable)option).Clone();
                changed = true;
            }
        }
        return changed;
    }

    public bool Merge(IReadOnlyList<ISerializableOption> other, bool updateExisting = false) {
        var changed = false;
        foreach (var option in other.ToList()) {
            if (!ContainsKey(option.Key) || updateExisting) {
                // A clone that isn't a T makes this cast throw InvalidCastException partway
                // through, and the options merged before it stay merged.
                this[option.Key] = (T)option.Clone();
                changed = true;
            }
        }
        return changed;
    }

    /// <summary>
    /// Check if serializable list contains a serializable option with the given key
    /// </summary>
    /// <param name="key">Key of the serializeable option</param>
    public bool ContainsKey(string key) {
        foreach (var option in this.ToList()) {
            if (string.Compare(option.Key, key, true) == 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Get a serializable option by key
    /// </summary>
    public T this[string key] {
        get {
            foreach (var option in this.ToList()) {
                if (string.Compare(option.Key, key, true) == 0) {
                    return option;
                }
            }
            return default;
        }
        set {
            for (var i = 0; i < Count; i++) {
                if (string.Compare(this[i].Key, key, true) == 0) { this[i] = value; return; }
            }
            Add(value);
        }
    }

    public IReadOnlyList<string> Keys {
        get {
            List<string> keyList = new List<string>();
            foreach (var option in this.ToList()) {
                keyList.Add(option.Key);
            }
            return keyList;
        }
    }

    ISerializableOptionBase ISerializableList.this[string key] {
        get => this[key];
        set => this[key] = value as T;
    }

    public bool Remove(string key) {
        // Scans from the end, so with duplicate keys only the last match is removed. Returns false
        // when no key matches.
        for (var i = Count - 1; i >= 0; i--) {
            if (string.Compare(this[i].Key, key, true) == 0) {
                RemoveAt(i);
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Both a missing key and any exception from lookup or conversion are answered with
    /// defaultValue.
    /// </summary>
    public TOPT GetOption<TOPT>(string optionName, TOPT defaultValue = default) {
        try {
            if (ContainsKey(optionName)) {
                var option = this[optionName];
                if (option != null) { return option.GetValue<TOPT>(); }
            }
            return defaultValue;
        } catch { }
        return defaultValue;
    }
    public bool HasOption(string optionName) { return ContainsKey(optionName); }
    public bool SetOption(string optionName, object value) {
        // A null value deletes the option instead of storing it, and reports true whether or not
        // one was removed.
        if (value is null) {
            Remove(optionName);
            return true;
        }
        // An existing option is updated in place. SetValue returns false when the new string
        // equals the current one, e.g. setting 8080 over "8080".
        if (this[optionName] != null) { return this[optionName].SetValue(value); }
        var newOption = new T();
        newOption.Key = optionName;
        newOption.SetValue(value);
        this[optionName] = newOption;
        return true;
    }
}
