/*
 * Record of a license state for a user: whether it was accepted, its hash, its type and its last
 * edit time.
 */
using System;

namespace DalroVio.WebSDK.OAuth.Models;

public record License(bool Accepted, string Hash, string Type, DateTime LastEdit);
