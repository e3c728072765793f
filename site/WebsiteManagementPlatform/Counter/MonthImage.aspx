<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.Counter.MonthImage" %>
