/*
 * Saves incoming boleto webhook payloads to timestamped JSON files and builds an XML reply whose
 * root CD holds a status and a msg element. The msg element repeats the status next to the message
 * as indented JSON, so readers get both a plain and a JSON form.
 */
using System;
using System.Net.Http;
using GoPJBank.Domain.Entities;
using GoPJBank.Domain.Models;
using System.IO;
using System.Net.Http.Headers;
using System.Xml;

using GoPJBank;
using BancosTelmerix;

using SyvaVia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public partial class PJBank_Cobranca : IDisposable
{
    private static readonly DateTime DATA_MINIMA_CREDITO = new DateTime(2019, 1, 1);

    private void Grava_Hook_Disco(string conteudo_json)
    {
        // The folder sits under the application base directory and is created on first use.
        string pasta = AppDomain.CurrentDomain.BaseDirectory + "WebHooks/Boleto";
        if (!Directory.Exists(pasta))
        {
            Directory.CreateDirectory(pasta);
        }

        // File names use local time to the second.
        string nomeArquivo = $"Webhook_{DateTime.Now:yyyyMMdd_HHmmss}.json";
        string caminho = Path.Combine(pasta, nomeArquivo);

        File.WriteAllText(caminho, conteudo_json);
    }

    private System.Xml.XmlDocument RetornaXML(string status, string msg)
    {
        string json_final;

        var retornoObj = new JObject
        {
            ["status"] = status,
            ["msg"] = msg
        };

        json_final = JsonConvert.SerializeObject(retornoObj, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        });

        var xml_objs = new XmlDocument();

        XmlElement xml_CG = xml_objs.CreateElement("CD");
        xml_objs.AppendChild(xml_CG);

        XmlElement v_status = xml_objs.CreateElement("status");
        v_status.InnerText = status;
        xml_CG.AppendChild(v_status);

        XmlElement v_msg = xml_objs.CreateElement("msg");
        // Setting InnerText stores the JSON as escaped text, not as child elements.
        v_msg.InnerText = json_final;
        xml_CG.AppendChild(v_msg);

        return xml_objs;

    }
}
