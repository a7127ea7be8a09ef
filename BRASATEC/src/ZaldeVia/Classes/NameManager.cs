using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using StringHelpers = BRASATEC.Desktop.Data.Lighthouse.Application.Core.StringHelpers;
using LighthouseStudio.Core.Classes;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Manages questions and projects name maps. Names must be unique program-wide.
    /// </summary>
    public class NameManager : INameManager, IMessageEventListener, ISupportErrorQueries, IEventListener
    {
        private const string InvalidNameFormatter = "The {0} name '{1}' is not valid. {2}";

        public const int MaxNameLength = 24;

        private readonly HashSet<string> _reservedQuestionNames;

        private readonly Dictionary<string, NameType> _names;

        private readonly IEventManager _eventManager;

        private string _listenerId;

        public NameManager()
        {
            _reservedQuestionNames = new HashSet<string>
            {
                "SYS", "HID", "STUDYNAME", "BEGIN", "UNVERIFIED", "PERL", "END",
                "IF", "ELSE", "THEN", "FOR", "FOREACH", "NEXT", "WHILE", "LOOP",
                "EXIT", "AND", "OR", "NOT", "TRUE", "FALSE", "MOD"
            };

            // The comparer is case-insensitive, so "Age" and "AGE" count as one name. Every
            // uniqueness check here, and every Remove, inherits this.
            _names = new Dictionary<string, NameType>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A name manager that registers with the given event manager instead of the program's.
        /// </summary>
        public NameManager(IEventManager eventManager) : this()
        {
            _eventManager = eventManager;
        }

        /// <summary>
        /// Only the name entries are copied. The new instance builds its own reserved set in the
        /// constructor.
        /// </summary>
        public NameManager Clone()
        {
            var newNameManager = new NameManager(_eventManager);
            foreach (var kv in _names)
            {
                newNameManager._names.Add(kv.Key, kv.Value);
            }

            return newNameManager;
        }

        /// <summary>
        /// Gets the number of names added to the project.
        /// </summary>
        public int Count => _names.Count;

        public IEnumerable<string> Names => _names.Keys;

        /// <summary>
        /// Checks to see if the specified name is used by the specified name type.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="nameType">The type of the name.</param>
        /// <returns>A boolean indicating whether the name exists for the specified name type.</returns>
        public bool Contains(string name, NameType nameType)
        {
            // This is true only when the name exists and is registered under that type. A name
            // held by another type returns false.
            return _names.TryGetValue(name, out var type) && type == nameType;
        }

        public IEnumerable<string> GetNamesOfType(NameType nameType)
        {
            return _names.Where(kv => kv.Value == nameType).Select(kv => kv.Key);
        }

        /// <summary>
        /// Checks if a name is valid and unique.
        /// If the name is valid and unique, it is added to the internal dictionary.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="nameType">The type of the name.</param>
        /// <param name="error">The error text if a valid and unique name could not be created.</param>
        /// <param name="fullValidation">Whether or not the name should be checked for full name validity.</param>
        /// <returns>A boolean indicating whether the name could be added.</returns>
        public bool TryAdd(string name, NameType nameType, out string error, bool fullValidation = true)
        {
            // With fullValidation false, only uniqueness is checked. Format and reserved words are
            // skipped, so a name that QueryErrors would later report can still be stored.
            bool validVal = fullValidation ? Validate(name, nameType, out error) : IsUnique(name, out error);

            if (!validVal)
            {
                return false;
            }

            // Validation above has ruled out a duplicate key, so Add does not throw here.
            _names.Add(name, nameType);

            return true;
        }

        /// <summary>
        /// Generates a valid and unique name from the provided name.
        /// </summary>
        /// <param name="name">The source name.</param>
        /// <param name="nameType">The type of the name.</param>
        /// <param name="error">The error text if a valid and unique name could not be created</param>
        /// <param name="uniqueName">The valid and unique name.</param>
        /// <returns>A boolean indicating whether the valid and unique name could be created.</returns>
        public bool TryGetUnique(string name, NameType nameType, out string error, out string uniqueName)
        {
            uniqueName = String.Empty;
            bool returnVal = true;

            // Format and reserved checks run before uniqueness. A taken name that is otherwise
            // valid is mangled rather than rejected.
            if (!IsValid(name, out error))
            {
                returnVal = false;
            }
            else if (IsReserved(name, nameType, out error))
            {
                returnVal = false;
            }

            if (returnVal)
            {
                if (_names.ContainsKey(name))
                {
                    // The mangled name is not added here. It is only reserved once a caller such
                    // as AddUnique adds it.
                    uniqueName = MangleName(name, nameType);
                }
                else
                {
                    uniqueName = name;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Checks if a name is valid and unique and adds it if it is.
        /// If the name is not valid or not unique, it is modified and added if the modified name is valid and unique.
        /// </summary>
        /// <param name="name">The source name.</param>
        /// <param name="nameType">The type of the name.</param>
        /// <param name="error">The error text if a valid and unique name could not be created.</param>
        /// <param name="uniqueName">The valid and unique name.</param>
        /// <param name="sanitizeInput">Whether the source name should be santized.</param>
        /// <returns>A boolean indicating whether the valid and unique name could be created.</returns>
        public bool AddUnique(string name, NameType nameType, out string error, out string uniqueName, bool sanitizeInput = false)
        {
            if (sanitizeInput)
            {
                name = Sanitize(name);
            }

            if (TryGetUnique(name, nameType, out error, out uniqueName))
            {
                _names.Add(uniqueName, nameType);
                return true;
            }

            // Without sanitizing, a rejected name is returned as is and nothing is added.
            if (!sanitizeInput)
            {
                return false;
            }

            // Each retry drops the last character, so the recursion ends. When one character or
            // none is left, it restarts from the type's description. For example, "Exit" fails as
            // reserved, then "Exi" is tried.
            if (name.Length <= 1)
            {
                return AddUnique(nameType.ToDescription(), nameType, out error, out uniqueName, true);
            }

            return AddUnique(name.Substring(0, name.Length - 1), nameType, out error, out uniqueName, true);
        }

        public string GetSuggestion(string name, NameType nameType)
        {
            // Remove spaces and other invalid characters, or use "New" instead of empty string.
            name = Sanitize(name ?? String.Empty);
            // A name that is empty after sanitizing, or reserved, is replaced by the sanitized
            // type description.
            if (name.Length == 0 || IsReserved(name, nameType, out var e))
            {
                name = Sanitize(nameType.ToDescription());
            }

            // If this is a reserved name, use a different name.
            var suffix = 1;
            // If the description itself is reserved, a growing number is appended until it is not:
            // description+"1", then description+"2".
            while (IsReserved(name, nameType, out e))
            {
                name = Sanitize(nameType.ToDescription()) + suffix;
                ++suffix;
            }

            // If not taken by a reserved name, return this name if it is available.
            if (!_names.ContainsKey(name))
            {
                return name;
            }

            return MangleName(name, nameType);
        }

        /// <summary>
        /// Sanitizes text to be a name.
        /// </summary>
        /// <param name="text">The text to sanitize.</param>
        /// <param name="isFirstPart">True if first part of name, false if second part of a dot name or third part of an underscore name.</param>
        /// <returns>The text safe for a name.</returns>
        public static string SanitizeNamePart(string text, bool isFirstPart = true)
        {
            // Line breaks become spaces and HTML is stripped before filtering, so neither leaks
            // into the name.
            text = StringHelpers.LineBreaksToSpaces(text ?? String.Empty);
            text = HtmlStringHelpers.StripHtml(text, true);
            string santizedText = String.Empty;

            foreach (var c in text)
            {
                // In a first part, leading characters are dropped until a letter is found. For
                // example, "1st Q?" becomes "stQ". Later parts keep leading digits.
                if (isFirstPart && santizedText.Length == 0)
                {
                    // First letter has to be a letter.
                    if (IsValidFirstCharacter(c))
                    {
                        santizedText += c;
                    }
                }
                else
                {
                    // Letters and digits are valid characters.
                    if (IsValidTrailingCharacter(c))
                    {
                        santizedText += c;
                    }
                }
            }

            return santizedText;
        }

        /// <summary>
        /// Checks if a name is valid and unique.
        /// </summary>
        /// <param name="name">The source name.</param>
        /// <param name="nameType">The type of the name.</param>
        /// <param name="error">The error text if the name is not valid or not unique.</param>
        /// <param name="allowUnderscoreAndPeriod">Whether or not the name is allowed to have underscores and periods</param>
        /// <returns>True if the name is valid and unique, false if not.</returns>
        public bool Validate(string name, NameType nameType, out string error, bool allowUnderscoreAndPeriod = false)
        {
            // The order sets which message is returned. Reserved is reported first, then
            // duplicate, then format.
            if (IsReserved(name, nameType, out error))
            {
                return false;
            }

            if (!IsUnique(name, out error))
            {
                return false;
            }

            if (allowUnderscoreAndPeriod)
            {
                return IsValidAllowUnderscoreAndPeriod(name, out error);
            }

            return IsValid(name, out error);
        }

        /// <summary>
        /// Removes the name from the name map.
        /// </summary>
        /// <param name="name">Unique name of the element.</param>
        public void Remove(string name)
        {
            _names.Remove(name);
        }

        public void RemoveAllOfType(NameType nameType)
        {
            // ToArray takes a snapshot first, because removing from the dictionary while
            // enumerating it would throw.
            foreach (var n in _names.Where(kv => kv.Value == nameType).Select(kv => kv.Key).ToArray())
            {
                _names.Remove(n);
            }
        }

        public void Clear()
        {
            _names.Clear();
        }

        string IMessageEventListener.Id => GetType().Name;

        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            MessageEventResponse QueryNewName(string name, NameType nameType)
            {
                // Validate includes the uniqueness check, so a name already in use, even by
                // another type, is rejected.
                if (!Validate(name, nameType, out string e))
                {
                    return new MessageEventResponse(e, this);
                }

                return new MessageEventResponse();
            }

            MessageEventResponse QueryRename(string oldName, string newName)
            {
                // Renames of names that are not registered are not checked and always succeed.
                if (_names.ContainsKey(oldName))
                {
                    var nameType = _names[oldName];

                    // If the names are the same up to case, the new name is valid.
                    if (oldName.Equals(newName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!IsValid(newName, out var valErr) ||
                            IsReserved(newName, nameType, out valErr))
                        {
                            return new MessageEventResponse(valErr, this);
                        }
                    }
                    else
                    {
                        // A question can be renamed from "Age " to "Age" and make qsf errors, but just do this.
                        return QueryNewName(newName, nameType);
                    }
                }

                return new MessageEventResponse();
            }

            // The old name is removed before the new one is added. A case-only rename would
            // otherwise collide with itself. If the new name fails, the old name stays removed.
            void Rename(string oldName, string newName)
            {
                if (_names.ContainsKey(oldName))
                {
                    var nameType = _names[oldName];
                    Remove(oldName);
                    TryAdd(newName, nameType, out string _);
                }
            }

            if (messageEvent is ListCanAddEvent canAddMessage)
            {
                if (!Validate(canAddMessage.ListName, NameType.List, out var e))
                {
                    return new MessageEventResponse(e, this);
                }
            }
            else if (messageEvent is ListAddedEvent addMessage)
            {
                // The Added events follow a CanAdd query, so a failure of TryAdd is ignored and no
                // response is sent.
                TryAdd(addMessage.ListName, NameType.List, out _);
            }
            else if (messageEvent is ListNameCanChangeEvent changeNameMessage)
            {
                var response = QueryRename(changeNameMessage.OldListName, changeNameMessage.NewListName);
                if (!response.Success)
                {
                    return response;
                }
            }
            else if (messageEvent is ListNameChangedEvent changedNameMessage)
            {
                Rename(changedNameMessage.OldListName, changedNameMessage.NewListName);
            }
            else if (messageEvent is ListsDeletedEvent deleteMessage)
            {
                foreach (var list in deleteMessage.Items)
                {
                    Remove(list);
                }
            }
            else if (messageEvent is QuestionAddedEvent questionAddedMessage)
            {
                TryAdd(questionAddedMessage.Name, NameType.Question, out _);
            }
            else if (messageEvent is QuestionCanAddEvent questionValidMessage)
            {
                if (!Validate(questionValidMessage.Name, NameType.Question, out var e))
                {
                    return new MessageEventResponse(e, this);
                }
            }
            else if (messageEvent is QuestionCanRenameEvent questionCanRenameMessage)
            {
                var renameResponse = QueryRename(questionCanRenameMessage.OldName, questionCanRenameMessage.NewName);
                if (!renameResponse.Success)
                {
                    return renameResponse;
                }
            }
            else if (messageEvent is QuestionsDeletedEvent deletedMessage)
            {
                foreach (var qop in deletedMessage.Questions)
                {
                    // Item1 of each entry is taken as the question name to release.
                    var qName = qop.Item1;
                    Remove(qName);
                }
            }
            else if (messageEvent is QuotaCellAddedEvent quotaAddedMessage)
            {
                // Unlike lists and questions, a quota cell that cannot be added produces an error
                // response.
                if (!TryAdd(quotaAddedMessage.Name, NameType.QuotaCell, out var err))
                {
                    return new MessageEventResponse(err, this);
                }
            }
            else if (messageEvent is QuestionRenamedEvent renameMessage)
            {
                Rename(renameMessage.OldName, renameMessage.NewName);
            }
            else if (messageEvent is QuotaCellsDeletedEvent quotaDeletedMessage)
            {
                foreach (var name in quotaDeletedMessage.QuotaCellNames)
                {
                    Remove(name);
                }
            }
            else if (messageEvent is QuotaCellCanRenameEvent quotaCanRenameMessage)
            {
                var renameResponse = QueryRename(quotaCanRenameMessage.OldName, quotaCanRenameMessage.NewName);
                if (!renameResponse.Success)
                {
                    return renameResponse;
                }
            }
            else if (messageEvent is QuotaCellRenamedEvent quotaRenameMessage)
            {
                Rename(quotaRenameMessage.OldName, quotaRenameMessage.NewName);
            }

            return new MessageEventResponse();
        }

        /// <summary>
        /// Checks that a name is valid, not reserved and not in use.
        /// </summary>
        public bool Verify(string name, NameType nameType, out string error)
        {
            return Validate(name, nameType, out error);
        }

        public bool Verify(string name, ENameType.Enum nameType, ref string error)
        {
            return Verify(name, ToNameType(nameType), out error);
        }

        /// <summary>
        /// Adds a name that is valid, not reserved and not in use.
        /// </summary>
        public bool AddNameIfVerified(string name, NameType nameType, out string error)
        {
            return TryAdd(name, nameType, out error);
        }

        public bool AddNameIfVerified(string name, ENameType.Enum nameType, ref string error)
        {
            return AddNameIfVerified(name, ToNameType(nameType), out error);
        }

        /// <summary>
        /// Adds a name that is not in use, without checking its format or reserved words.
        /// </summary>
        public bool AddNameNoVerify(string name, NameType nameType, out string error)
        {
            return TryAdd(name, nameType, out error, false);
        }

        public bool AddNameNoVerify(string name, ENameType.Enum nameType, ref string error)
        {
            return AddNameNoVerify(name, ToNameType(nameType), out error);
        }

        /// <summary>
        /// Gives a valid, not reserved name a free variant without adding it.
        /// </summary>
        public bool MangleIfVerified(string name, NameType nameType, out string error, out string mangledName)
        {
            return TryGetUnique(name, nameType, out error, out mangledName);
        }

        public bool MangleIfVerified(string name, ENameType.Enum nameType, ref string error, ref string mangledName)
        {
            return MangleIfVerified(name, ToNameType(nameType), out error, out mangledName);
        }

        /// <summary>
        /// Adds a free variant of a valid, not reserved name.
        /// </summary>
        public bool AddMangleIfVerified(string name, NameType nameType, out string error, out string mangledName)
        {
            return AddUnique(name, nameType, out error, out mangledName);
        }

        public bool AddMangleIfVerified(string name, ENameType.Enum nameType, ref string error, ref string mangledName)
        {
            return AddMangleIfVerified(name, ToNameType(nameType), out error, out mangledName);
        }

        /// <summary>
        /// Adds a free variant of any text (a label, say), made a valid name first.
        /// </summary>
        public bool AddMangle(string name, NameType nameType, out string error, out string mangledName)
        {
            return AddUnique(name, nameType, out error, out mangledName, true);
        }

        public bool AddMangle(string name, ENameType.Enum nameType, ref string error, ref string mangledName)
        {
            return AddMangle(name, ToNameType(nameType), out error, out mangledName);
        }

        public void RemoveName(string name)
        {
            Remove(name);
        }

        public void RemoveAllNamesOfType(NameType nameType)
        {
            RemoveAllOfType(nameType);
        }

        public void RemoveAllNamesOfType(ENameType.Enum nameType)
        {
            RemoveAllOfType(ToNameType(nameType));
        }

        /// <summary>
        /// The older name kinds, declared in the same order as NameType (passwords are respondent
        /// identifiers, pass-in fields link variables).
        /// </summary>
        private static NameType ToNameType(ENameType.Enum nameType)
        {
            return (NameType)(int)nameType;
        }

        private IEventManager EventManager => _eventManager ?? GlobalVariablesSingleton.EventManager;

        /// <summary>
        /// Registers this name manager with the event manager, where forms look it up by name.
        /// </summary>
        public void Register()
        {
            EventListenerMessages.Register(this, EventManager, ref _listenerId);
        }

        public void Unregister()
        {
            EventListenerMessages.Unregister(EventManager, ref _listenerId);
        }

        Task IEventListener.ActionMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return EventListenerMessages.ActionMessageAsync(this, enumMessage, varArgs);
        }

        Task<QueryMessageResult> IEventListener.QueryMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return EventListenerMessages.QueryMessageAsync(this, enumMessage, varArgs);
        }

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies)
        {
            // The "LighthouseProject" dependency must be present. A missing key throws
            // KeyNotFoundException.
            var lighthouseProject = (ILighthouseProject)dependencies["LighthouseProject"];
            var results = new ErrorQueryResultList();

            // Survey projects are not checked for invalid list, quota cell, or question names.
            if (lighthouseProject.StudyMode != ProjectMode.Survey)
            {
                foreach (var pair in _names)
                {
                    var name = pair.Key;
                    var type = pair.Value;
                    var valid = true;

                    // Only format and reserved words are checked. The keys of _names are already
                    // unique, so duplicates cannot occur here.
                    if (!IsValid(name, out var error))
                    {
                        valid = false;
                    }
                    else if (IsReserved(name, type, out error))
                    {
                        valid = false;
                    }

                    if (!valid)
                    {
                        // Example message: "The Question name '1Q' is not valid. Name cannot begin
                        // with numbers or other invalid characters."
                        results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, String.Format(InvalidNameFormatter, type.ToDescription(), name, error)));
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Checks if a name is reserved.
        /// </summary>
        /// <param name="name">The source name.</param>
        /// <param name="nameType">The type of the name.</param>
        /// <param name="e">The text why the name is reserved.</param>
        /// <returns>True if the name is reserved, false if not.</returns>
        private bool IsReserved(string name, NameType nameType, out string e)
        {
            e = String.Empty;
            var reserved = false;

            if (nameType != NameType.PageBreak)
            {
                // IndexOf(...) + 1 == 1 holds only when the match is at index 0. This makes it a
                // case-insensitive "starts with PageBreak" test. Names of type PageBreak are
                // exempt from it.
                if (name.IndexOf(NameType.PageBreak.ToString(), StringComparison.OrdinalIgnoreCase) + 1 == 1)
                {
                    e = "Name cannot start with 'PageBreak'.";
                    reserved = true;
                    return reserved;
                }
            }

            // The reserved words are stored in upper case, so the name is upper-cased before
            // lookup. "Login" is compared case-insensitively on its own and applies to every name
            // type.
            if (name.Equals("Login", StringComparison.OrdinalIgnoreCase) ||
                _reservedQuestionNames.Contains(name.ToUpper()))
            {
                e = "'" + name + "' is a reserved name.";
                reserved = true;
            }

            return reserved;
        }

        /// <summary>
        /// Checks if a name is unique.
        /// </summary>
        /// <param name="name">The source name.</param>
        /// <param name="e">The text why the name isn't unique.</param>
        /// <returns>True if the name is unique, false if not.</returns>
        private bool IsUnique(string name, out string e)
        {
            e = String.Empty;
            var unique = true;

            if (_names.ContainsKey(name))
            {
                e = "The name is already in use by a " + _names[name].ToDescription() + ".";
                unique = false;
            }

            return unique;
        }

        /// <summary>
        /// Checks if a name is valid.
        /// </summary>
        /// <param name="name">The source name.</param>
        /// <param name="e">The text why the name isn't valid.</param>
        /// <returns>True if the name is valid, false if not.</returns>
        private static bool IsValid(string name, out string e)
        {
            e = String.Empty;
            var valid = true;

            // Spaces are reported before length and blank, so a name with spaces always gets the
            // spaces message.
            if (name.IndexOf(' ') >= 0)
            {
                e = "Name cannot contain spaces.";
                valid = false;
            }
            else if (name.Length > MaxNameLength)
            {
                e = $"Name must be {MaxNameLength} or fewer characters in length.";
                valid = false;
            }
            else if (name.Length == 0)
            {
                e = "Name cannot be blank.";
                valid = false;
            }
            else if (!IsValidFirstCharacter(name[0]))
            {
                e = "Name cannot begin with numbers or other invalid characters.";
                valid = false;
            }
            else if (!AreValidTrailingCharacters(name))
            {
                e = "The name contains an invalid character.";
                valid = false;
            }

            return valid;
        }

        private static bool IsValidAllowUnderscoreAndPeriod(string name, out string e)
        {
            // Each part between '_' and '.' is checked alone. The 24-character limit applies per
            // part, not to the whole name. An empty part, as in "A__B" or a trailing '.', fails
            // the regex.
            var subStrings = name.Split('_', '.');
            var valid = IsValid(subStrings[0], out e);

            // \w also matches non-ASCII letters, so later parts accept more characters than
            // IsValid allows in the first part.
            Regex rg = new Regex(@"^\w+$");
            for (var i = 1; valid && i < subStrings.Length; i++)
            {
                if (subStrings[i].IndexOf(' ') >= 0)
                {
                    e = "Name cannot contain spaces.";
                    valid = false;
                }
                else if (subStrings[i].Length > MaxNameLength)
                {
                    e = $"Name must be {MaxNameLength} or fewer characters in length.";
                    valid = false;
                }
                else if (!rg.IsMatch(subStrings[i]))
                {
                    e = "The name contains an invalid character.";
                    valid = false;
                }
            }
            return valid;
        }

        private static bool AreValidTrailingCharacters(string name)
        {
            // Starts at index 1 because the first character was already checked by
            // IsValidFirstCharacter.
            for (var i = 1; i < name.Length; i++)
            {
                if (!IsValidTrailingCharacter(name[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines if a character is valid for the first character in a name.
        /// </summary>
        /// <param name="c">The character to test.</param>
        /// <returns>A boolean indicating whether the character is valid.</returns>
        private static bool IsValidFirstCharacter(char c)
        {
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
        }

        /// <summary>
        /// Determines if a character is valid for the characters (2-24) of a name.
        /// </summary>
        /// <param name="c">The character to test.</param>
        /// <returns>A boolean indicating whether the character is valid.</returns>
        private static bool IsValidTrailingCharacter(char c)
        {
            // Letters and digits are valid characters for trailing character positions.
            return IsValidFirstCharacter(c) || (c >= '0' && c <= '9');
        }

        /// <summary>
        /// Cleans up the source name to strip spaces and invalid characters.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The sanitized name.</returns>
        private static string Sanitize(string name)
        {
            var sanitizedName = SanitizeNamePart(name);

            // Truncating after sanitizing keeps the result within MaxNameLength. Earlier invalid
            // characters are gone before the cut, so they do not use up length.
            if (sanitizedName.Length <= MaxNameLength)
            {
                return sanitizedName;
            }

            return sanitizedName.Substring(0, MaxNameLength);
        }

        /// <summary>
        /// Builds a free name from a taken one by splitting off any trailing digits and counting up
        /// from their value. For example, "Q12" splits into the stem "Q" and 12, and yields "Q13"
        /// if that is free. "Age" has no digits, so its stem is "Age" with count 0, giving "Age1",
        /// then "Age2" and so on.
        /// </summary>
        private string MangleName(string name, NameType nameType)
        {
            int newSuffix;
            var suffix = "";
            var originalName = name;
            var count = 0;

            // Separate out the incoming string's suffix, if it has one.
            for (var i = originalName.Length; i >= 1; i--)
            {
                var c = originalName[i - 1].ToString();
                if (Convert.ToInt32(c[0]) >= '0' && Convert.ToInt32(c[0]) <= '9')
                {
                    newSuffix = int.Parse(c) * (int)Math.Pow(10, originalName.Length - i);

                    // Cannot have such a large number ending the name, so we just append another number.
                    if (newSuffix >= Math.Pow(10, 8))
                    {
                        suffix = originalName.Substring(0, i);
                        break;
                    }

                    count += newSuffix;
                    continue;
                }

                suffix = originalName.Substring(0, i);

                // Only reserve 3 characters.
                if (suffix.Length > MaxNameLength - 3)
                {
                    // We lose the last digit of letter names here.
                    suffix = suffix.Substring(0, MaxNameLength - 3);
                }

                break;
            }

            // Increment while the name is already in use.
            while (_names.ContainsKey(name))
            {
                count++;
                name = suffix + count;
            }

            // This is reached only if stem plus counter has grown past 24 characters. Random
            // 24-letter names are then drawn until one passes every check the public paths use.
            if (name.Length > MaxNameLength)
            {
                var rand = new Random();
                do
                {
                    name = StringHelpers.CreateRandomStringFromCharacterSet(MaxNameLength, "ABCDEFGHIJKLMNOPQRSTUVWXYZ", rand);
                }
                while (!IsValid(name, out var e) ||
                           IsReserved(name, nameType, out e) ||
                           !IsUnique(name, out e));
            }

            return name;
        }
    }
}
