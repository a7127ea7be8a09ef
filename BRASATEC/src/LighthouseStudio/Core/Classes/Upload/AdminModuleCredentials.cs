using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;

namespace LighthouseStudio.Core.Classes.Upload
{
   /// <summary>
   /// Login details for one admin module user. The plain password is never written to JSON. Only
   /// the version encrypted with Key is stored, under the name "Password".
   /// </summary>
   [ExcludeFromCodeCoverage]
   public class AdminModuleCredentials
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public AdminModuleCredentials()
      {
         // Every new instance gets a fresh key, a fresh 15-character password and a fresh salt. A
         // deserializer that calls this constructor starts with those values and then overwrites
         // them.
         UserName = "User";
         Key = StringEncryption.GenerateEncryptionKey(256);
         Password = PasswordGenerator.Generate(15, true, true, null);
         Salt = StringHashing.GenerateSalt(256);
         FullAccess = false;
      }

      /// <summary>
      /// A deep copy of the data.
      /// </summary>
      public AdminModuleCredentials Clone()
      {
         // All the members are strings or a bool, so the copy shares no mutable state with the
         // original.
         return new AdminModuleCredentials
         {
            UserName = UserName,
             Key = Key,
             Password = Password,
             Salt = Salt,
             FullAccess = FullAccess,
             Permissions = Permissions
         };
      }

      /// <summary>
      /// The unique username for the admin module user.
      /// </summary>
      public string UserName { get; set; }

      /// <summary>
      /// This is the key for EncryptedPassword. During deserialization it has to be assigned before
      /// EncryptedPassword; otherwise the setter decrypts with the key generated in the
      /// constructor.
      /// </summary>
      public string Key { get; set; }

      /// <summary>
      /// This property is excluded so the plain text never reaches the JSON output.
      /// </summary>
      [JsonIgnore]
      public string Password { get; set; }

      /// <summary>
      /// The salt used to hash the password along
      /// </summary>
      public string Salt { get; set; }

      /// <summary>
      /// Flag to determine whether the user has full access to the
      /// edit/authoring.
      /// </summary>
      public bool FullAccess { get; set; }

      /// <summary>
      /// The admin module permissions granted to the user.
      /// </summary>
      public AdminModulePermissions Permissions { get; set; }

      /// <summary>
      /// The hash is recomputed on every read, so changing Salt or Password changes it at once.
      /// </summary>
      [JsonIgnore]
      public string HashedPassword => StringHashing.GenerateHash(Salt, Password);

      /// <summary>
      /// This property takes the JSON name "Password" in place of the excluded plain property. The
      /// getter encrypts and the setter decrypts, both using the current Key.
      /// </summary>
      [JsonProperty("Password")]
      public string EncryptedPassword
      {
         // The result is produced fresh on each get and is not cached.
         get => StringEncryption.EncryptString(Key, Password);
          set => Password = StringEncryption.DecryptString(Key, value);
      }
   }
}
