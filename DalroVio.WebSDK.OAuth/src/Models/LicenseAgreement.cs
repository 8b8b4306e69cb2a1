/*
 * Record describing one license agreement: its SHA-1, type, language, external link and creation
 * time.
 */
using System;

namespace DalroVio.WebSDK.OAuth.Models;

public record LicenseAgreement(string Sha1, string Type, string Language, string ExternalLink, DateTime CreationTime);
