/*
 * Builds a default exclusion list of registry keys for the file-type category. A fresh list is
 * filled with 149 fixed entries, whose key paths come from EncodedStrings.Get and are lowercased,
 * and then with one entry for each string AllExclusionClsid returns. Every entry is then stamped
 * with one category and the list is returned. The fixed entries are all matched as exact keys and
 * sit under HKEY_CLASSES_ROOT, except one under HKEY_LOCAL_MACHINE, while the AllExclusionClsid
 * entries use KeyTreeAfter. Nothing is cached, so each call decodes every string again and
 * allocates a new list.
 */
using System;
using System.Collections.Generic;
using BelbeRio.Base;
using System.Runtime.CompilerServices;

namespace BelbeRio.Settings
{
    public partial class RegistryExclusion
    {
        /// <summary>
        /// The attribute stops the JIT from inlining this method, so it always runs as its own call
        /// with its own stack frame instead of being merged into a caller. It takes no arguments,
        /// and its result depends only on what EncodedStrings.Get and AllExclusionClsid return
        /// while it runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ExclusionItem> GetFileTypeExlusionList()
        {
            // This list is local to the call, yet the anonymous delegate further down captures it,
            // and that is how the AllExclusionClsid entries reach it. It starts empty and grows as
            // entries are appended.
            List<ExclusionItem> lsDefaultList = new List<ExclusionItem>();
            // Every fixed entry follows the same pattern. The hive is set directly. The key path
            // is the string EncodedStrings.Get returns for the identifier, lowercased. The match
            // kind is KeyExact. For example, a returned path of Foo\Bar is stored as foo\bar.
            // Category is left at its default here and filled in later for the whole list. If Get
            // returned null, ToLower would throw a NullReferenceException. Nothing here catches
            // it, so no list would be returned at all.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283160).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // Entries are appended in source order, so the returned list keeps exactly the order
            // of these Add calls: all fixed entries first, then the AllExclusionClsid entries.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283184).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283254).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283318).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283386).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283428).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283474).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // The object initializer runs after ExclusionItem's parameterless constructor. These
            // three assignments replace whatever that constructor put in RegHive, RegKey and
            // ExclusionType, while Category keeps its constructed value until the tagging step.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283520).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283560).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283600).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283640).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283700).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283746).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283792).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283838).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283876).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283914).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283972).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284034).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284082).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284132).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284174).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284224).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284262).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284308).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284384).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284464).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284548).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284636).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284702).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // Each Get call and each ToLower call runs anew on every invocation of this method,
            // producing new strings. Calling the method repeatedly repeats all of that work.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284772).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284848).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(284928).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285002).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285080).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285164).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285252).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285330).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285412).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285494).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285580).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285654).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285732).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285800).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285872).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // Each identifier is passed to EncodedStrings.Get exactly as written. Changing a
            // number changes which string becomes that entry's key, while moving a whole line only
            // changes the entry's position in the list.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(285952).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286036).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286116).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286200).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286278).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286360).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286436).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286516).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286608).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286704).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286784).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286868).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(286968).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287072).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287142).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287216).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287318).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287424).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287538).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287656).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287762).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287872).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(287970).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288072).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288180).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288292).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288372).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288456).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288528).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288604).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // The hive and the key path are stored in separate fields. RegKey holds only the
            // lowercased return value of Get, with no hive name or separator added in front of it.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288676).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288752).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288834).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(288920).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289008).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289100).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289174).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289252).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289336).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289424).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289492).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289564).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289642).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289724).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289802).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289884).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(289958).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290036).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290114).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290196).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290278).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290364).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290440).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290520).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290582).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290656).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // No trimming, joining or other processing happens beyond lowercasing. Whatever text
            // Get returns, including any leading or trailing characters, ends up in RegKey
            // unchanged apart from case.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290686).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290740).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290798).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290832).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290906).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(290984).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291036).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291092).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // This entry and the next reuse the identifiers of the third and fourth fixed entries,
            // with the same hive and the same match kind. List<T> does not remove repeats, so each
            // of those two keys appears twice in the returned list, and any count of entries
            // includes both copies.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283254).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(283318).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291134).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291188).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291246).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291284).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291296).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291354).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291420).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291476).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291536).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291614).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291652).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291698).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291748).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291828).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291878).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(291936).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292002).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292056).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292118).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292178).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292230).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292284).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292334).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292392).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292458).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292524).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292576).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292628).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292700).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // This is the only fixed entry outside HKEY_CLASSES_ROOT. It uses HKEY_LOCAL_MACHINE,
            // so it differs from its neighbours by hive as well as by key path. It still receives
            // the same category when the list is tagged.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, RegKey = EncodedStrings.Get(292776).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // After the HKEY_LOCAL_MACHINE entry, the list returns to HKEY_CLASSES_ROOT for the
            // last eight fixed entries.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292904).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(292992).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(293070).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(293148).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(293228).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(293320).ToLower(), ExclusionType = eExclusionType.KeyExact });
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(293412).ToLower(), ExclusionType = eExclusionType.KeyExact });
            // This is the last of the 149 fixed Add calls. If AllExclusionClsid yields no strings,
            // the method returns exactly these 149 items, two of them repeats.
            lsDefaultList.Add(new ExclusionItem() { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = EncodedStrings.Get(293522).ToLower(), ExclusionType = eExclusionType.KeyExact });

            // AllExclusionClsid is called once, and the anonymous delegate runs for each string it
            // yields, in order. The delegate adds to lsDefaultList, which is not the collection
            // being walked, so the loop does not change what it iterates. This step must stay
            // above the tagging line; placed after it, these entries would keep their default
            // Category.
            this.AllExclusionClsid().ForEach(delegate(string str)
            {
                // Unlike the fixed entries, each string is stored as given, without ToLower, and
                // uses KeyTreeAfter instead of KeyExact. A string such as {ABC} keeps its
                // upper-case letters. Null, empty or repeated strings are not filtered out; each
                // becomes an entry of its own, and a null simply leaves RegKey null without
                // throwing.
                lsDefaultList.Add(new ExclusionItem()
                {
                    RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT,
                    RegKey = str,
                    ExclusionType = eExclusionType.KeyTreeAfter
                });
            });

            // Tagged with the category GetExclusionList reads them back under.
            lsDefaultList.ForEach(item => item.Category = eSubTypes.FileType_SoftwarePath);

            // This runs after tagging and walks the final list, writing each RegKey to standard
            // output on its own line: the fixed keys in lowercase, then the AllExclusionClsid
            // strings as given. It changes neither the list nor its items, so the returned value
            // is the same either way.
            lsDefaultList.ForEach(delegate(ExclusionItem item) { Console.WriteLine(item.RegKey); });

            // The caller receives this list itself, not a copy. Because every call builds a new
            // list, changes a caller makes to it do not carry over to later calls.
            return lsDefaultList;
        }
    }
}
